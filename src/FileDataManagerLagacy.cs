/// <summary>
/// The config tables under their older name: every lookup reads the one store that
/// FileDataManager.Init fills.
/// </summary>
public class FileDataManagerLagacy
{
    public static class DataType
    {
        public const int ADDONS = 1;
        public const int BATTLESCENE = 4;
        public const int MONSTER = 42;
        public const int MONSTERLEVEL = 43;
        public const int OUTFIT = 47;
        public const int ROLELEVEL = 60;
        public const int SKILL = 64;
        public const int WEAPON = 74;
    }

    private static FileDataManagerLagacy _instance = new FileDataManagerLagacy();

    public static FileDataManagerLagacy GetInstance()
    {
        return _instance;
    }

    public object GetSystemData(int dataType, int dataId)
    {
        return ioo.fileDataManager.GetSystemData(dataType, dataId);
    }
}
