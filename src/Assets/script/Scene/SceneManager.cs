using System;

namespace Assets.script.Scene
{
    /// <summary>
    /// The battle's scene map: LoadJson loads the map JSON that SceneEditorData.sceneMap names
    /// (set by BattleFieldBusinessObject for the current scene), decodes it into SceneEditorData,
    /// which lists its textures in SceneEditorData.sceneTexNameList, then calls back.
    /// </summary>
    public class SceneManager
    {
        private SceneEditorData _sceneEditorData;

        public SceneEditorData sceneEditorData
        {
            get { return _sceneEditorData; }
        }

        public void LoadJson(Action loadBack)
        {
            ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(SceneEditorData.sceneMap, ResType.json, false), DecodeData, loadBack);
        }

        private void DecodeData(string jsonName)
        {
            _sceneEditorData = new SceneEditorData();
            _sceneEditorData.decode(ioo.resourceManager.GetJsonData(jsonName));
        }
    }
}
