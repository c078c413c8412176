/// <summary>
/// Public fields holding one equipment entry's display and progress values, with no methods or
/// logic of their own.
/// </summary>
public class EquipMapItemData
{
    public int id;
    public string iconID;
    public string name;
    public int starLevel; //ˮƽ
    public int groupID;
    public int type;//装备类型
    public int detailType;//装备类型细分
    public bool isHave;
    public int enhanceLevel;
    public int nowRank;
    public int maxBreak;
    public int isPlus;
}
