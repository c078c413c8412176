/*
 * Manages two kinds of on-screen characters: Live2D models hung under the camera tagged
 * "Live2DCamera", and ShowGirl objects built from sprite data. Both are kept in dictionaries keyed
 * by integer id, and every later call looks its target up there by id. Live2D models are created
 * from Resources prefabs, then repositioned, animated and finally released through
 * LAppLive2DManager before being destroyed. ShowGirls are created from a VSpriteInfo, which is
 * turned into a CombatantInfo by pulling outfit, addon and weapon records over the CommandChannel.
 * Update must be called each frame so that mouse input reaches the Live2D touch handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowGirlManager
{
    //live2D
    Dictionary<int, GameObject> _live2DHash;

    /// <summary>
    /// ShowGirls created by CreateShowGirl, keyed by the id copied into their CombatantInfo.
    /// </summary>
    Dictionary<int, ShowGirl> _showGirlHash;

    private CommandChannel _channel;
    //load
    private Dictionary<int, ShowGirl> _loadingShowGirls;

    //缓存摄像机
    private Camera _live2DCamera;

    /// <summary>
    /// Last mouse position seen while the left button is held; -1 marks that no press is in
    /// progress.
    /// </summary>
    float _lastX = -1;
    float _lastY = -1;

    public ShowGirlManager(CommandChannel channel)
    {
        _channel = channel;
        //live2D
        _live2DHash = new Dictionary<int, GameObject>();

        _showGirlHash = new Dictionary<int, ShowGirl>();
        _loadingShowGirls = new Dictionary<int, ShowGirl>();

        // Touch mode follows the camera projection: an orthographic Live2D camera selects 2D touch
        // handling. The camera found here is not stored; CreateLive2D caches it separately on
        // first use.
        var cameraTemp = GameObject.FindGameObjectWithTag("Live2DCamera").GetComponent<Camera>();
        if (cameraTemp.isOrthoGraphic)
        {
            LAppLive2DManager.Instance.SetTouchMode2D(true);
        }
        else
        {
            LAppLive2DManager.Instance.SetTouchMode2D(false);
        }
    }

    public void CreateLive2D(int id, int suitIndex, float x, float y, float z)
    {
        // Cached lazily so the tag search runs only on the first creation.
        if (_live2DCamera == null)
        {
            _live2DCamera = GameObject.FindGameObjectWithTag("Live2DCamera").GetComponent<Camera>();
        }

        // A z of 0 is replaced with 1 for both new and reused models, so a model is never placed
        // at the camera's own depth.
        if (z == 0)
        {
            z = 1;
        }

        if (!_live2DHash.ContainsKey(id))
        {
            string prefabName = string.Empty;
            // Positive ids take the prefab name from the role's system data; -1, -2 and -3 map to
            // fixed prefabs, and any other id leaves the name empty.
            if (id > 0)
            {
                var roleData = _channel.PostCommand("getSystemData", Const.DataCategory.Role, id) as RoleData;
                prefabName = roleData.prefabName;
            }
            else if (id == -1)
            {
                prefabName = "broadcaster";
            }
            else if (id == -2)
            {
                prefabName = "blacksmith";
            }
            else if (id == -3)
            {
                prefabName = "AG05";
            }

            // A suit index of -1 or less keeps the base prefab; for example prefab "broadcaster"
            // with suitIndex 2 loads "live2d/broadcaster_2".
            if (suitIndex > -1)
            {
                prefabName += "_" + suitIndex;
            }


            var prefabRes = Resources.Load("live2d/" + prefabName);
            GameObject live2DModel = (GameObject)GameObject.Instantiate((prefabRes as GameObject));
            live2DModel.layer = LayerMask.NameToLayer("Live2D");
            // Parenting to the camera makes x, y and z below local offsets from the camera rather
            // than world coordinates.
            live2DModel.transform.parent = _live2DCamera.transform;

            live2DModel.transform.localScale = new Vector3(0.25f, 0, 0.25f);
            live2DModel.transform.localPosition = new Vector3(x, y, z);

            _live2DHash.Add(id, live2DModel);
        }
        else
        {
            // An id that already has a model is only moved and made visible again; suitIndex is
            // ignored here, so changing suits goes through ChangeSuitOnLive2D.
            if (_live2DHash.ContainsKey(id))
            {
                GameObject live2DModel = _live2DHash[id];
                live2DModel.transform.localPosition = new Vector3(x, y, z);
                LAppModelProxy proxy = live2DModel.GetComponent<LAppModelProxy>();
                proxy.SetVisible(true);
            }
        }
    }

    public void ChangeSuitOnLive2D(int id, int suitid)
    {
        if (_live2DHash.ContainsKey(id))
        {
            // The position is saved before removal because RemoveLive2DById destroys the object;
            // removing the id first also forces CreateLive2D down its instantiate path with the
            // new suit.
            Vector3 vector = _live2DHash[id].transform.localPosition;
            RemoveLive2DById(id);
            CreateLive2D(id, suitid, vector.x, vector.y, vector.z);
        }
        else
        {
            Debug.LogError("live2d的id错误");
        }
    }

    public void MoveLive2D(int id, int sign = 1)
    {
        if (_live2DHash.ContainsKey(id))
        {
            GameObject live2DModel = _live2DHash[id];
            // Shifts the model by sign × 0.8 on x over one second at constant speed, so sign = -1
            // moves it 0.8 the other way.
            iTween.MoveAdd(live2DModel, iTween.Hash("x", sign * 0.8f, "time", 1, "easetype", iTween.EaseType.linear));
            LAppModelProxy proxy = live2DModel.GetComponent<LAppModelProxy>();
            proxy.SetVisible(true);
        }
        else
        {
            Debug.LogError("live2d的id错误");
        }

    }

    public void SetLive2DExpression(int id, string expressionName)
    {
        // Unknown ids are silently ignored here and in the two methods below, unlike MoveLive2D,
        // which logs an error.
        if (_live2DHash.ContainsKey(id))
        {
            GameObject live2DModel = _live2DHash[id];
            LAppModelProxy proxy = live2DModel.GetComponent<LAppModelProxy>();
            proxy.GetModel().SetExpression(expressionName);
        }
    }

    public void SetLive2DMotion(int id, string groupName, int index)
    {
        if (_live2DHash.ContainsKey(id))
        {
            GameObject live2DModel = _live2DHash[id];
            LAppModelProxy proxy = live2DModel.GetComponent<LAppModelProxy>();
            proxy.GetModel().StartMotion(groupName, index, 2);
        }
    }

    public void SetLive2DRandomIdle(int id, bool randomIdle)
    {
        if (_live2DHash.ContainsKey(id))
        {
            GameObject live2DModel = _live2DHash[id];
            LAppModelProxy proxy = live2DModel.GetComponent<LAppModelProxy>();
            proxy.GetModel().randomIdle = randomIdle;
        }
    }

    public void RemoveLive2DById(int id)
    {
        if (_live2DHash.ContainsKey(id))
        {
            GameObject live2DModel = _live2DHash[id];
            LAppModelProxy proxy = live2DModel.GetComponent<LAppModelProxy>();

            // The model is unregistered from the Live2D manager and its model data released before
            // the GameObject is destroyed, so the manager keeps no reference to a destroyed
            // object.
            LAppLive2DManager.Instance.RemoveModel(proxy);
            proxy.GetModel().GetLive2DModelUnity().releaseModel();

            GameObject.Destroy(live2DModel);

            _live2DHash.Remove(id);
        }
    }

    public void RemoveAllLive2D()
    {
        // Entries are released inside the loop and the dictionary is cleared only afterwards,
        // since removing from a Dictionary while enumerating it throws.
        foreach (KeyValuePair<int, GameObject> pair in _live2DHash)
        {
            GameObject live2DModel = pair.Value;
            LAppModelProxy proxy = live2DModel.GetComponent<LAppModelProxy>();

            LAppLive2DManager.Instance.RemoveModel(proxy);
            proxy.GetModel().GetLive2DModelUnity().releaseModel();
            GameObject.Destroy(live2DModel);
        }

        _live2DHash.Clear();
    }

    public void Update()
    {
        // The press is checked first, so the frame that starts a press sends only TouchesBegan and
        // never TouchesMoved.
        if (Input.GetMouseButtonDown(0))
        {
            _lastX = Input.mousePosition.x;
            _lastY = Input.mousePosition.y;

            LAppLive2DManager.Instance.TouchesBegan(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            // While the button is held, TouchesMoved is sent only on frames where the pointer has
            // actually moved.
            if (_lastX == Input.mousePosition.x && _lastY == Input.mousePosition.y)
            {
                return;
            }
            _lastX = Input.mousePosition.x;
            _lastY = Input.mousePosition.y;

            LAppLive2DManager.Instance.TouchesMoved(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _lastX = -1;
            _lastY = -1;

            LAppLive2DManager.Instance.TouchesEnded(Input.mousePosition);
        }
    }


    public ShowGirl CreateShowGirl(VSpriteInfo info)
    {
        ShowGirl act = null;

        // The UI layer is set on the incoming info before conversion so that CreateCombatantInfo
        // copies it into the combatant.
        info.layer = LayerMask.NameToLayer("UI");

        CombatantInfo temp = CreateCombatantInfo(info);

        act = new GameObject().AddComponent<ShowGirl>() as ShowGirl;
        act.Init(_channel, temp);

        // Dictionary.Add throws if a ShowGirl with the same id already exists.
        _showGirlHash.Add(temp.id, act);

        return act;
    }

    private void RoleLoadCompletedHandler()
    {

    }



    public ShowGirl GetShowGirlById(int id)
    {
        if (_showGirlHash.ContainsKey(id))
        {
            return _showGirlHash[id];
        }
        else
        {
            return null;
        }
    }

    public void SetShowGirlAction(int id, string actName)
    {
        ShowGirl otaku = GetShowGirlById(id);
        // Animations loop by default; "changeGun" is the one action played once.
        bool repeat = true;
        switch (actName)
        {
            case "changeGun":
                repeat = false;
                break;
        }
        // An id with no ShowGirl yields null from GetShowGirlById, and this call then throws.
        otaku.SetAnimation(actName, repeat, 0f);
    }

    public void DestroyShowGirlById(int id)
    {
        ShowGirl showGirl = GetShowGirlById(id);
        if (showGirl != null)
        {
            _showGirlHash.Remove(id);
            GameObject.Destroy(showGirl.gameObject);
        }

        // The id is also dropped from the loading map even if no finished ShowGirl was found.
        if (_loadingShowGirls.ContainsKey(id))
        {
            _loadingShowGirls.Remove(id);
        }
    }

    public void DestroyShowGirls()
    {
        if (_showGirlHash.Count <= 0)
        {
            return;
        }

        ShowGirl showGirl;
        foreach (var pair in _showGirlHash)
        {
            showGirl = pair.Value;
            // Destroyed Unity objects compare equal to null, so entries whose object is already
            // gone are skipped.
            if (showGirl != null)
            {
                GameObject.Destroy(showGirl.gameObject);
            }
        }

        _showGirlHash.Clear();
        _loadingShowGirls.Clear();
    }

    /// <summary>
    /// 换装
    /// </summary>
    public void ChangeOutfitById(int combatantId, int outfitId)
    {
        // A failed cast leaves dta null, which is passed on to InitData unchecked.
        OutfitData dta = _channel.PostCommand("getSystemData", Const.DataCategory.Outfit, outfitId) as OutfitData;
        OtakuOutfitInfo info = new OtakuOutfitInfo();
        info.InitData(dta, 0);

        // Indexing the dictionary directly throws KeyNotFoundException for an unknown combatantId,
        // here and in the two methods below.
        _showGirlHash[combatantId].ChangeOutfitByInfo(info);
    }

    /// <summary>
    /// 换配件
    /// </summary>
    public void ChangeAddonsById(int combatantId, int addonsId)
    {
        AddonsData dta = _channel.PostCommand("getSystemData", Const.DataCategory.Addons, addonsId) as AddonsData;
        OtakuAddonsInfo info = new OtakuAddonsInfo();
        info.InitData(dta, 0);

        _showGirlHash[combatantId].ChangeAddonsByInfo(info);
    }

    /// <summary>
    /// 换武器
    /// </summary>
    public void ChangeWeaponById(int combatantId, int weaponId, bool playChangeGunAction = false)
    {
        WeaponData dta = _channel.PostCommand("getSystemData", Const.DataCategory.Weapon, weaponId) as WeaponData;
        OtakuWeaponInfo info = new OtakuWeaponInfo();
        info.InitData(dta, 0);

        _showGirlHash[combatantId].ChangeWeaponByInfo(info);
    }

    #region 基本私有方法
    private CombatantInfo CreateCombatantInfo(VSpriteInfo info)
    {
        VSpriteInfo visualData = info;

        CombatantInfo combat = new CombatantInfo(_channel);

        combat.id = info.id;
        combat.roleID = info.roleID;
        combat.level = info.level;
        combat.StartAction = "hall";
        // The id is appended to the name, so name "Mika" with id 5 becomes "Mika 5".
        combat.name = info.name + " " + info.id;
        combat.camp = info.camp;

        combat.ownerType = info.ownerType;

        combat.x = info.x;
        combat.y = info.y;
        combat.z = info.z;
        combat.dirX = info.dirX;
        combat.layer = info.layer;
        combat.combatantType = info.combatantType;
        combat.useWeaponIndex = info.useWeaponIndex;
        combat.sortingOrder = ((int)(info.y * 100));
        combat.scale = info.scale;

        // This assignment replaces the y-based order set above, so every combatant built here gets
        // Cfg.CombatantOrderInHall.
        combat.sortingOrder = Cfg.CombatantOrderInHall;
        combat.addonsAnimationNames = ioo.resourceManager.GetJsonData("AnimationAddons");
        combat.weaponAnimationNames = ioo.resourceManager.GetJsonData("AnimationWeapon");

        // The level record is chosen by SceneEditorData.RoleLevel, not by the info's own level.
        combat.roleLevelData = _channel.PostCommand("getSystemData", Const.DataCategory.RoleLevel, SceneEditorData.RoleLevel) as RolelevelData;
        combat.outfitAnimationNames = ioo.resourceManager.GetJsonData("AnimationOutfit");

        int objId;
		
        {
            OutfitData _outfitDta;
            int count = info.OutfitCount();
            // Each outfit id is resolved to its system record; ids with no OutfitData are skipped
            // rather than added, and the addon and weapon loops below follow the same rule.
            for (int i = 0; i < count; i++)
            {
                objId = info.GetOutfitIdByIndex(i);
                _outfitDta = _channel.PostCommand("getSystemData", Const.DataCategory.Outfit, objId) as OutfitData;
                if (_outfitDta == null)
                {
                    continue;
                }
                OtakuOutfitInfo otakuOutfitInfo = new OtakuOutfitInfo();
                otakuOutfitInfo.InitData(_outfitDta, 0);
                combat.AddOutfitInfo(otakuOutfitInfo);
            }
        }
        {
            AddonsData _addonsDta;
            int count = info.AddonsCount();
            for (int i = 0; i < count; i++)
            {
                objId = info.GetAddonsIdByIndex(i);
                _addonsDta = _channel.PostCommand("getSystemData", Const.DataCategory.Addons, objId) as AddonsData;
                if (_addonsDta == null)
                {
                    continue;
                }
                OtakuAddonsInfo otakuAddonsInfo = new OtakuAddonsInfo();
                otakuAddonsInfo.InitData(_addonsDta, 0);
                combat.AddAddonsInfo(otakuAddonsInfo);
            }
        }
        {
            WeaponData _weaponDta;
            int count = info.WeaponCount();
            for (int i = 0; i < count; i++)
            {
                objId = info.GetWeaponIdByIndex(i);
                _weaponDta = _channel.PostCommand("getSystemData", Const.DataCategory.Weapon, objId) as WeaponData;
                if (_weaponDta == null)
                {
                    continue;
                }
                OtakuWeaponInfo weaponInfo = new OtakuWeaponInfo();
                weaponInfo.InitData(_weaponDta, 0);
                combat.AddWeaponInfo(weaponInfo);
            }
        }

        return combat;
    }

    #endregion
}
