/// <summary>
/// Table numbers of FileDataManager for the kinds of item a player owns.
/// </summary>
public enum ExcelType
{
    ADDONSDATATYPE = 1,
    ITEMTYPE = 30,
    OUTFITDATATYPE = 47,
    WEAPONDATATYPE = 74,
}
