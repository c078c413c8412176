/*
 * Loads 76 tables of records, each into its own Int32-keyed dictionary, and serves lookups on
 * them. Init copies each list in a DataList into the matching dictionary, using the record's id as
 * the key. GetSystemData later reads a table back by a numeric code, either whole or one record by
 * id. The dictionaries are the only state, and both methods use the same fields, so lookups see
 * only what earlier Init calls wrote. Init has to run first: until then every table is empty,
 * whole-table requests return empty dictionaries and single-record requests return null.
 */
using System.Collections.Generic;
using System;
using MyData;


 public class FileDataManager  
 {
    /// <summary>
    /// All 76 tables are private by default and created empty here, not in the constructor. Each is
    /// keyed by the id of its record type. Declaration order matches the dataType codes in
    /// GetSystemData, from this table at 0 to WheeloffortuneTable at 75, but the case labels set
    /// the codes, not the position.
    /// </summary>
    Dictionary<Int32, ActivityData> ActivityTable = new Dictionary<Int32, ActivityData>();
    Dictionary<Int32, AddonsData> AddonsTable = new Dictionary<Int32, AddonsData>();
    Dictionary<Int32, AddonsactionData> AddonsactionTable = new Dictionary<Int32, AddonsactionData>();
    Dictionary<Int32, AiData> AiTable = new Dictionary<Int32, AiData>();
    Dictionary<Int32, BattlesceneData> BattlesceneTable = new Dictionary<Int32, BattlesceneData>();
    Dictionary<Int32, BookpointData> BookpointTable = new Dictionary<Int32, BookpointData>();
    Dictionary<Int32, BuffData> BuffTable = new Dictionary<Int32, BuffData>();
    Dictionary<Int32, BulletData> BulletTable = new Dictionary<Int32, BulletData>();
    Dictionary<Int32, BulletgroupData> BulletgroupTable = new Dictionary<Int32, BulletgroupData>();
    Dictionary<Int32, BuyenergyData> BuyenergyTable = new Dictionary<Int32, BuyenergyData>();
    Dictionary<Int32, ChapterData> ChapterTable = new Dictionary<Int32, ChapterData>();
    Dictionary<Int32, ClothesData> ClothesTable = new Dictionary<Int32, ClothesData>();
    Dictionary<Int32, CodeawardData> CodeawardTable = new Dictionary<Int32, CodeawardData>();
    Dictionary<Int32, CombineData> CombineTable = new Dictionary<Int32, CombineData>();
    Dictionary<Int32, DevelopmentData> DevelopmentTable = new Dictionary<Int32, DevelopmentData>();
    /// <summary>
    /// DramaTable answers to dataType 15 in GetSystemData. Counting declarations from ActivityTable
    /// at 0 gives the same number, because fields and cases are kept in the same order.
    /// </summary>
    Dictionary<Int32, DramaData> DramaTable = new Dictionary<Int32, DramaData>();
    Dictionary<Int32, DropData> DropTable = new Dictionary<Int32, DropData>();
    Dictionary<Int32, DutyData> DutyTable = new Dictionary<Int32, DutyData>();
    Dictionary<Int32, EffectData> EffectTable = new Dictionary<Int32, EffectData>();
    Dictionary<Int32, EquipadvanceData> EquipadvanceTable = new Dictionary<Int32, EquipadvanceData>();
    Dictionary<Int32, ErrorcodeData> ErrorcodeTable = new Dictionary<Int32, ErrorcodeData>();
    Dictionary<Int32, EventData> EventTable = new Dictionary<Int32, EventData>();
    Dictionary<Int32, ExchangeData> ExchangeTable = new Dictionary<Int32, ExchangeData>();
    Dictionary<Int32, ExpData> ExpTable = new Dictionary<Int32, ExpData>();
    Dictionary<Int32, ExpressionData> ExpressionTable = new Dictionary<Int32, ExpressionData>();
    Dictionary<Int32, GuideData> GuideTable = new Dictionary<Int32, GuideData>();
    Dictionary<Int32, HeadiconData> HeadiconTable = new Dictionary<Int32, HeadiconData>();
    Dictionary<Int32, IllustratedData> IllustratedTable = new Dictionary<Int32, IllustratedData>();
    Dictionary<Int32, IntegralcoefficientData> IntegralcoefficientTable = new Dictionary<Int32, IntegralcoefficientData>();
    Dictionary<Int32, IntegrationData> IntegrationTable = new Dictionary<Int32, IntegrationData>();
    /// <summary>
    /// ItemTable is dataType 30. GetSystemData(30) returns this dictionary, and GetSystemData(30,
    /// 12) returns its entry under key 12, or null if Init stored no record with id 12.
    /// </summary>
    Dictionary<Int32, ItemData> ItemTable = new Dictionary<Int32, ItemData>();
    Dictionary<Int32, LeagueData> LeagueTable = new Dictionary<Int32, LeagueData>();
    Dictionary<Int32, LikeabilityData> LikeabilityTable = new Dictionary<Int32, LikeabilityData>();
    Dictionary<Int32, LimitedstoresData> LimitedstoresTable = new Dictionary<Int32, LimitedstoresData>();
    Dictionary<Int32, LoadingtipsData> LoadingtipsTable = new Dictionary<Int32, LoadingtipsData>();
    Dictionary<Int32, LoginawardData> LoginawardTable = new Dictionary<Int32, LoginawardData>();
    Dictionary<Int32, MailtemplateData> MailtemplateTable = new Dictionary<Int32, MailtemplateData>();
    Dictionary<Int32, MakemoneyData> MakemoneyTable = new Dictionary<Int32, MakemoneyData>();
    Dictionary<Int32, MazeData> MazeTable = new Dictionary<Int32, MazeData>();
    Dictionary<Int32, MazeeventData> MazeeventTable = new Dictionary<Int32, MazeeventData>();
    Dictionary<Int32, MeritshopData> MeritshopTable = new Dictionary<Int32, MeritshopData>();
    Dictionary<Int32, ModelData> ModelTable = new Dictionary<Int32, ModelData>();
    Dictionary<Int32, MonsterData> MonsterTable = new Dictionary<Int32, MonsterData>();
    Dictionary<Int32, MonsterlevelData> MonsterlevelTable = new Dictionary<Int32, MonsterlevelData>();
    /// <summary>
    /// MultilanguageTable is dataType 44. Because the field is private, like every table here it is
    /// filled only by Init and read from outside only through GetSystemData.
    /// </summary>
    Dictionary<Int32, MultilanguageData> MultilanguageTable = new Dictionary<Int32, MultilanguageData>();
    Dictionary<Int32, NewslotData> NewslotTable = new Dictionary<Int32, NewslotData>();
    Dictionary<Int32, NoticeData> NoticeTable = new Dictionary<Int32, NoticeData>();
    Dictionary<Int32, OutfitData> OutfitTable = new Dictionary<Int32, OutfitData>();
    Dictionary<Int32, PartData> PartTable = new Dictionary<Int32, PartData>();
    Dictionary<Int32, PropbaseData> PropbaseTable = new Dictionary<Int32, PropbaseData>();
    Dictionary<Int32, QuestrewardData> QuestrewardTable = new Dictionary<Int32, QuestrewardData>();
    Dictionary<Int32, QuestsData> QuestsTable = new Dictionary<Int32, QuestsData>();
    Dictionary<Int32, RankingData> RankingTable = new Dictionary<Int32, RankingData>();
    Dictionary<Int32, RankingawardData> RankingawardTable = new Dictionary<Int32, RankingawardData>();
    Dictionary<Int32, ReactionData> ReactionTable = new Dictionary<Int32, ReactionData>();
    Dictionary<Int32, RechargeData> RechargeTable = new Dictionary<Int32, RechargeData>();
    Dictionary<Int32, ResistanceData> ResistanceTable = new Dictionary<Int32, ResistanceData>();
    Dictionary<Int32, RewardData> RewardTable = new Dictionary<Int32, RewardData>();
    Dictionary<Int32, RoleData> RoleTable = new Dictionary<Int32, RoleData>();
    Dictionary<Int32, RoleactionData> RoleactionTable = new Dictionary<Int32, RoleactionData>();
    Dictionary<Int32, RolelevelData> RolelevelTable = new Dictionary<Int32, RolelevelData>();
    /// <summary>
    /// SceneTable is dataType 61, and ScenegoalTable on the next line is 62.
    /// </summary>
    Dictionary<Int32, SceneData> SceneTable = new Dictionary<Int32, SceneData>();
    Dictionary<Int32, ScenegoalData> ScenegoalTable = new Dictionary<Int32, ScenegoalData>();
    Dictionary<Int32, SevendayawardData> SevendayawardTable = new Dictionary<Int32, SevendayawardData>();
    Dictionary<Int32, SkillData> SkillTable = new Dictionary<Int32, SkillData>();
    Dictionary<Int32, SlotlevelData> SlotlevelTable = new Dictionary<Int32, SlotlevelData>();
    Dictionary<Int32, SociatyshopData> SociatyshopTable = new Dictionary<Int32, SociatyshopData>();
    Dictionary<Int32, SoundData> SoundTable = new Dictionary<Int32, SoundData>();
    Dictionary<Int32, StrengthenData> StrengthenTable = new Dictionary<Int32, StrengthenData>();
    Dictionary<Int32, SupportData> SupportTable = new Dictionary<Int32, SupportData>();
    Dictionary<Int32, SysconfData> SysconfTable = new Dictionary<Int32, SysconfData>();
    Dictionary<Int32, TaskData> TaskTable = new Dictionary<Int32, TaskData>();
    Dictionary<Int32, TowerData> TowerTable = new Dictionary<Int32, TowerData>();
    Dictionary<Int32, VipData> VipTable = new Dictionary<Int32, VipData>();
    Dictionary<Int32, WeaponData> WeaponTable = new Dictionary<Int32, WeaponData>();
    /// <summary>
    /// WheeloffortuneTable is the last table and answers to dataType 75, the highest code the
    /// switch accepts. A table added after it would need case 76 and a matching loop at the end of
    /// Init.
    /// </summary>
    Dictionary<Int32, WheeloffortuneData> WheeloffortuneTable = new Dictionary<Int32, WheeloffortuneData>();


    /// <summary>
    /// Does nothing, because the field initializers have already built all the dictionaries. A new
    /// instance therefore holds 76 empty tables until Init fills them.
    /// </summary>
    public FileDataManager()
    {

           

    }
    	/// <summary>
    	/// Picks one table by dataType (0 to 75, in field order). With dataId at its default of -1
    	/// it returns the whole dictionary; otherwise it returns the single record stored under
    	/// dataId. The result is typed object, so callers cast it to Dictionary&lt;Int32,
    	/// XxxData&gt; or to the chosen table's record type, and a wrong cast throws
    	/// InvalidCastException at the caller. Example: GetSystemData(6) returns BuffTable itself,
    	/// and GetSystemData(6, 3) returns BuffTable[3] if key 3 exists.
    	/// </summary>
    	public object GetSystemData(int dataType, int dataId = -1)
	{
		// Stays null for an unknown dataType and for an id the chosen table lacks. No case throws,
		// so null is the only sign that a lookup failed.
		object result = null;
		// There is no default label, so any dataType outside 0 to 75, such as -1 or 76, matches
		// nothing and the method returns null.
		switch (dataType)
		{
			case 0:
        {
			// -1 always selects the whole table. Init can store a record whose id is -1, but it
			// can never be fetched on its own; other negative ids are looked up like any other
			// key.
			if (-1 == dataId)
			{
			// Returns the live dictionary, not a copy. Anything a caller adds, removes or replaces
			// in it is seen by every later GetSystemData call and by any later Init that writes to
			// this table.
			result = ActivityTable;
			}
			else if (ActivityTable.ContainsKey(dataId))
			{
			// ContainsKey guards the indexer, which would throw KeyNotFoundException for a missing
			// key. A hit therefore costs two hash lookups, and a miss falls into the empty else
			// and leaves result null.
			result = ActivityTable[dataId];
			}
			else
			{
			}
			// Each case section ends with break inside its own braces, because C# does not let a
			// case section fall through into the next one.
			break;
			}

			// Cases 1 to 75 repeat case 0 with a different table. The -1 rule, the live-dictionary
			// return and the null for a missing id therefore hold for every code.
			case 1:
        {
			if (-1 == dataId)
			{
			result = AddonsTable;
			}
			else if (AddonsTable.ContainsKey(dataId))
			{
			result = AddonsTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 2:
        {
			if (-1 == dataId)
			{
			// Code 2 returns AddonsactionTable, not AddonsTable. Swapping codes 1 and 2 yields a
			// dictionary whose cast to the other record type fails.
			result = AddonsactionTable;
			}
			else if (AddonsactionTable.ContainsKey(dataId))
			{
			result = AddonsactionTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 3:
        {
			if (-1 == dataId)
			{
			result = AiTable;
			}
			else if (AiTable.ContainsKey(dataId))
			{
			result = AiTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 4:
        {
			if (-1 == dataId)
			{
			result = BattlesceneTable;
			}
			else if (BattlesceneTable.ContainsKey(dataId))
			{
			result = BattlesceneTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 5:
        {
			if (-1 == dataId)
			{
			result = BookpointTable;
			}
			else if (BookpointTable.ContainsKey(dataId))
			{
			result = BookpointTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 6:
        {
			if (-1 == dataId)
			{
			result = BuffTable;
			}
			else if (BuffTable.ContainsKey(dataId))
			{
			result = BuffTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 7:
        {
			if (-1 == dataId)
			{
			result = BulletTable;
			}
			else if (BulletTable.ContainsKey(dataId))
			{
			result = BulletTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 8:
        {
			if (-1 == dataId)
			{
			result = BulletgroupTable;
			}
			else if (BulletgroupTable.ContainsKey(dataId))
			{
			result = BulletgroupTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 9:
        {
			if (-1 == dataId)
			{
			result = BuyenergyTable;
			}
			else if (BuyenergyTable.ContainsKey(dataId))
			{
			result = BuyenergyTable[dataId];
			}
			else
			{
			}
			break;
			}

			// GetSystemData(10, 3) returns ChapterTable[3] typed as object, so the caller must
			// cast it to ChapterData before reading its fields.
			case 10:
        {
			if (-1 == dataId)
			{
			result = ChapterTable;
			}
			else if (ChapterTable.ContainsKey(dataId))
			{
			result = ChapterTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 11:
        {
			if (-1 == dataId)
			{
			result = ClothesTable;
			}
			else if (ClothesTable.ContainsKey(dataId))
			{
			result = ClothesTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 12:
        {
			if (-1 == dataId)
			{
			result = CodeawardTable;
			}
			else if (CodeawardTable.ContainsKey(dataId))
			{
			result = CodeawardTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 13:
        {
			if (-1 == dataId)
			{
			result = CombineTable;
			}
			else if (CombineTable.ContainsKey(dataId))
			{
			result = CombineTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 14:
        {
			if (-1 == dataId)
			{
			result = DevelopmentTable;
			}
			else if (DevelopmentTable.ContainsKey(dataId))
			{
			result = DevelopmentTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 15:
        {
			if (-1 == dataId)
			{
			result = DramaTable;
			}
			else if (DramaTable.ContainsKey(dataId))
			{
			result = DramaTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 16:
        {
			if (-1 == dataId)
			{
			result = DropTable;
			}
			else if (DropTable.ContainsKey(dataId))
			{
			result = DropTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 17:
        {
			if (-1 == dataId)
			{
			result = DutyTable;
			}
			else if (DutyTable.ContainsKey(dataId))
			{
			result = DutyTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 18:
        {
			if (-1 == dataId)
			{
			result = EffectTable;
			}
			else if (EffectTable.ContainsKey(dataId))
			{
			result = EffectTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 19:
        {
			if (-1 == dataId)
			{
			result = EquipadvanceTable;
			}
			else if (EquipadvanceTable.ContainsKey(dataId))
			{
			result = EquipadvanceTable[dataId];
			}
			else
			{
			}
			break;
			}

			// For ErrorcodeTable at code 20, a missing id gives null just as in every other case.
			// A caller must test for null before using the entry.
			case 20:
        {
			if (-1 == dataId)
			{
			result = ErrorcodeTable;
			}
			else if (ErrorcodeTable.ContainsKey(dataId))
			{
			result = ErrorcodeTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 21:
        {
			if (-1 == dataId)
			{
			result = EventTable;
			}
			else if (EventTable.ContainsKey(dataId))
			{
			result = EventTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 22:
        {
			if (-1 == dataId)
			{
			result = ExchangeTable;
			}
			else if (ExchangeTable.ContainsKey(dataId))
			{
			result = ExchangeTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 23:
        {
			if (-1 == dataId)
			{
			result = ExpTable;
			}
			else if (ExpTable.ContainsKey(dataId))
			{
			result = ExpTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 24:
        {
			if (-1 == dataId)
			{
			result = ExpressionTable;
			}
			else if (ExpressionTable.ContainsKey(dataId))
			{
			result = ExpressionTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 25:
        {
			if (-1 == dataId)
			{
			result = GuideTable;
			}
			else if (GuideTable.ContainsKey(dataId))
			{
			result = GuideTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 26:
        {
			if (-1 == dataId)
			{
			result = HeadiconTable;
			}
			else if (HeadiconTable.ContainsKey(dataId))
			{
			result = HeadiconTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 27:
        {
			if (-1 == dataId)
			{
			result = IllustratedTable;
			}
			else if (IllustratedTable.ContainsKey(dataId))
			{
			result = IllustratedTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 28:
        {
			if (-1 == dataId)
			{
			result = IntegralcoefficientTable;
			}
			else if (IntegralcoefficientTable.ContainsKey(dataId))
			{
			result = IntegralcoefficientTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 29:
        {
			if (-1 == dataId)
			{
			result = IntegrationTable;
			}
			else if (IntegrationTable.ContainsKey(dataId))
			{
			result = IntegrationTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 30:
        {
			if (-1 == dataId)
			{
			result = ItemTable;
			}
			else if (ItemTable.ContainsKey(dataId))
			{
			result = ItemTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 31:
        {
			if (-1 == dataId)
			{
			result = LeagueTable;
			}
			else if (LeagueTable.ContainsKey(dataId))
			{
			result = LeagueTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 32:
        {
			if (-1 == dataId)
			{
			result = LikeabilityTable;
			}
			else if (LikeabilityTable.ContainsKey(dataId))
			{
			result = LikeabilityTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 33:
        {
			if (-1 == dataId)
			{
			result = LimitedstoresTable;
			}
			else if (LimitedstoresTable.ContainsKey(dataId))
			{
			result = LimitedstoresTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 34:
        {
			if (-1 == dataId)
			{
			result = LoadingtipsTable;
			}
			else if (LoadingtipsTable.ContainsKey(dataId))
			{
			result = LoadingtipsTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 35:
        {
			if (-1 == dataId)
			{
			result = LoginawardTable;
			}
			else if (LoginawardTable.ContainsKey(dataId))
			{
			result = LoginawardTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 36:
        {
			if (-1 == dataId)
			{
			result = MailtemplateTable;
			}
			else if (MailtemplateTable.ContainsKey(dataId))
			{
			result = MailtemplateTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 37:
        {
			if (-1 == dataId)
			{
			result = MakemoneyTable;
			}
			else if (MakemoneyTable.ContainsKey(dataId))
			{
			result = MakemoneyTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 38:
        {
			if (-1 == dataId)
			{
			result = MazeTable;
			}
			else if (MazeTable.ContainsKey(dataId))
			{
			result = MazeTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 39:
        {
			if (-1 == dataId)
			{
			result = MazeeventTable;
			}
			else if (MazeeventTable.ContainsKey(dataId))
			{
			result = MazeeventTable[dataId];
			}
			else
			{
			}
			break;
			}

			// Code 40 selects MeritshopTable. The labels run from 0 to 75 without gaps, so each
			// value in that range picks exactly one table.
			case 40:
        {
			if (-1 == dataId)
			{
			result = MeritshopTable;
			}
			else if (MeritshopTable.ContainsKey(dataId))
			{
			result = MeritshopTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 41:
        {
			if (-1 == dataId)
			{
			result = ModelTable;
			}
			else if (ModelTable.ContainsKey(dataId))
			{
			result = ModelTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 42:
        {
			if (-1 == dataId)
			{
			result = MonsterTable;
			}
			else if (MonsterTable.ContainsKey(dataId))
			{
			result = MonsterTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 43:
        {
			if (-1 == dataId)
			{
			result = MonsterlevelTable;
			}
			else if (MonsterlevelTable.ContainsKey(dataId))
			{
			result = MonsterlevelTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 44:
        {
			if (-1 == dataId)
			{
			result = MultilanguageTable;
			}
			else if (MultilanguageTable.ContainsKey(dataId))
			{
			result = MultilanguageTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 45:
        {
			if (-1 == dataId)
			{
			result = NewslotTable;
			}
			else if (NewslotTable.ContainsKey(dataId))
			{
			result = NewslotTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 46:
        {
			if (-1 == dataId)
			{
			result = NoticeTable;
			}
			else if (NoticeTable.ContainsKey(dataId))
			{
			result = NoticeTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 47:
        {
			if (-1 == dataId)
			{
			result = OutfitTable;
			}
			else if (OutfitTable.ContainsKey(dataId))
			{
			result = OutfitTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 48:
        {
			if (-1 == dataId)
			{
			result = PartTable;
			}
			else if (PartTable.ContainsKey(dataId))
			{
			result = PartTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 49:
        {
			if (-1 == dataId)
			{
			result = PropbaseTable;
			}
			else if (PropbaseTable.ContainsKey(dataId))
			{
			result = PropbaseTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 50:
        {
			if (-1 == dataId)
			{
			result = QuestrewardTable;
			}
			else if (QuestrewardTable.ContainsKey(dataId))
			{
			result = QuestrewardTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 51:
        {
			if (-1 == dataId)
			{
			result = QuestsTable;
			}
			else if (QuestsTable.ContainsKey(dataId))
			{
			result = QuestsTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 52:
        {
			if (-1 == dataId)
			{
			result = RankingTable;
			}
			else if (RankingTable.ContainsKey(dataId))
			{
			result = RankingTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 53:
        {
			if (-1 == dataId)
			{
			result = RankingawardTable;
			}
			else if (RankingawardTable.ContainsKey(dataId))
			{
			result = RankingawardTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 54:
        {
			if (-1 == dataId)
			{
			result = ReactionTable;
			}
			else if (ReactionTable.ContainsKey(dataId))
			{
			result = ReactionTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 55:
        {
			if (-1 == dataId)
			{
			result = RechargeTable;
			}
			else if (RechargeTable.ContainsKey(dataId))
			{
			result = RechargeTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 56:
        {
			if (-1 == dataId)
			{
			result = ResistanceTable;
			}
			else if (ResistanceTable.ContainsKey(dataId))
			{
			result = ResistanceTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 57:
        {
			if (-1 == dataId)
			{
			result = RewardTable;
			}
			else if (RewardTable.ContainsKey(dataId))
			{
			result = RewardTable[dataId];
			}
			else
			{
			}
			break;
			}

			// Code 58 is RoleTable, 59 is RoleactionTable and 60 is RolelevelTable. Neighbouring
			// codes hold tables with similar names, so check the case label rather than counting
			// fields.
			case 58:
        {
			if (-1 == dataId)
			{
			result = RoleTable;
			}
			else if (RoleTable.ContainsKey(dataId))
			{
			result = RoleTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 59:
        {
			if (-1 == dataId)
			{
			result = RoleactionTable;
			}
			else if (RoleactionTable.ContainsKey(dataId))
			{
			result = RoleactionTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 60:
        {
			if (-1 == dataId)
			{
			result = RolelevelTable;
			}
			else if (RolelevelTable.ContainsKey(dataId))
			{
			result = RolelevelTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 61:
        {
			if (-1 == dataId)
			{
			result = SceneTable;
			}
			else if (SceneTable.ContainsKey(dataId))
			{
			result = SceneTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 62:
        {
			if (-1 == dataId)
			{
			result = ScenegoalTable;
			}
			else if (ScenegoalTable.ContainsKey(dataId))
			{
			result = ScenegoalTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 63:
        {
			if (-1 == dataId)
			{
			result = SevendayawardTable;
			}
			else if (SevendayawardTable.ContainsKey(dataId))
			{
			result = SevendayawardTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 64:
        {
			if (-1 == dataId)
			{
			result = SkillTable;
			}
			else if (SkillTable.ContainsKey(dataId))
			{
			result = SkillTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 65:
        {
			if (-1 == dataId)
			{
			result = SlotlevelTable;
			}
			else if (SlotlevelTable.ContainsKey(dataId))
			{
			result = SlotlevelTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 66:
        {
			if (-1 == dataId)
			{
			result = SociatyshopTable;
			}
			else if (SociatyshopTable.ContainsKey(dataId))
			{
			result = SociatyshopTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 67:
        {
			if (-1 == dataId)
			{
			result = SoundTable;
			}
			else if (SoundTable.ContainsKey(dataId))
			{
			result = SoundTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 68:
        {
			if (-1 == dataId)
			{
			result = StrengthenTable;
			}
			else if (StrengthenTable.ContainsKey(dataId))
			{
			result = StrengthenTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 69:
        {
			if (-1 == dataId)
			{
			result = SupportTable;
			}
			else if (SupportTable.ContainsKey(dataId))
			{
			result = SupportTable[dataId];
			}
			else
			{
			}
			break;
			}

			// Code 70 returns SysconfTable. A whole-table request yields every entry Init stored,
			// in the dictionary's own enumeration order, which Dictionary does not promise to
			// follow the ids.
			case 70:
        {
			if (-1 == dataId)
			{
			result = SysconfTable;
			}
			else if (SysconfTable.ContainsKey(dataId))
			{
			result = SysconfTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 71:
        {
			if (-1 == dataId)
			{
			result = TaskTable;
			}
			else if (TaskTable.ContainsKey(dataId))
			{
			result = TaskTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 72:
        {
			if (-1 == dataId)
			{
			result = TowerTable;
			}
			else if (TowerTable.ContainsKey(dataId))
			{
			result = TowerTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 73:
        {
			if (-1 == dataId)
			{
			result = VipTable;
			}
			else if (VipTable.ContainsKey(dataId))
			{
			result = VipTable[dataId];
			}
			else
			{
			}
			break;
			}

			case 74:
        {
			if (-1 == dataId)
			{
			result = WeaponTable;
			}
			else if (WeaponTable.ContainsKey(dataId))
			{
			result = WeaponTable[dataId];
			}
			else
			{
			}
			break;
			}

			// Code 75 is the last case; one past it, 76, reaches no label and the method returns
			// null.
			case 75:
        {
			if (-1 == dataId)
			{
			result = WheeloffortuneTable;
			}
			else if (WheeloffortuneTable.ContainsKey(dataId))
			{
			result = WheeloffortuneTable[dataId];
			}
			else
			{
			}
			break;
			}

		}
		// Every path ends here with one of three values: the chosen table, the matching record, or
		// null for an unknown code or an absent id.
		return result;
	}





    /// <summary>
    /// Copies each of the DataList's 76 record lists into its matching dictionary, keyed by each
    /// record's id. Writing through the indexer means a duplicate id replaces the earlier record
    /// without error: if two ActivityData records both have id 5, the second one listed is kept.
    /// Tables are not cleared first, so a second Init with another DataList merges into them:
    /// matching ids are overwritten and ids missing from the new list remain.
    /// </summary>
    public void Init(DataList dl)
    {
        // A foreach over a null dl or a null list throws NullReferenceException. Init then stops
        // partway, with the tables before that point filled and the rest untouched.
        foreach (ActivityData data in dl.ActivityTable)
        {
            // data.id is the key that GetSystemData is later queried with. A record with id -1 is
            // stored here, but only a whole-table request can reach it.
            ActivityTable[data.id] = data;
        }

        // The loops run in the same order as the fields and the switch cases. No loop depends on
        // another, since each table is filled only from its own list in dl.
        foreach (AddonsData data in dl.AddonsTable)
        {
            AddonsTable[data.id] = data;
        }

        foreach (AddonsactionData data in dl.AddonsactionTable)
        {
            AddonsactionTable[data.id] = data;
        }

        foreach (AiData data in dl.AiTable)
        {
            // AiTable takes its entries only from dl.AiTable. Code 3 in GetSystemData returns what
            // this loop stored.
            AiTable[data.id] = data;
        }

        foreach (BattlesceneData data in dl.BattlesceneTable)
        {
            BattlesceneTable[data.id] = data;
        }

        foreach (BookpointData data in dl.BookpointTable)
        {
            BookpointTable[data.id] = data;
        }

        foreach (BuffData data in dl.BuffTable)
        {
            BuffTable[data.id] = data;
        }

        foreach (BulletData data in dl.BulletTable)
        {
            BulletTable[data.id] = data;
        }

        foreach (BulletgroupData data in dl.BulletgroupTable)
        {
            BulletgroupTable[data.id] = data;
        }

        foreach (BuyenergyData data in dl.BuyenergyTable)
        {
            BuyenergyTable[data.id] = data;
        }

        foreach (ChapterData data in dl.ChapterTable)
        {
            ChapterTable[data.id] = data;
        }

        foreach (ClothesData data in dl.ClothesTable)
        {
            ClothesTable[data.id] = data;
        }

        // CodeawardTable is filled the same way. If the list is empty, the dictionary keeps
        // whatever it already held, which is nothing on the first Init.
        foreach (CodeawardData data in dl.CodeawardTable)
        {
            CodeawardTable[data.id] = data;
        }

        foreach (CombineData data in dl.CombineTable)
        {
            CombineTable[data.id] = data;
        }

        foreach (DevelopmentData data in dl.DevelopmentTable)
        {
            DevelopmentTable[data.id] = data;
        }

        foreach (DramaData data in dl.DramaTable)
        {
            DramaTable[data.id] = data;
        }

        foreach (DropData data in dl.DropTable)
        {
            DropTable[data.id] = data;
        }

        foreach (DutyData data in dl.DutyTable)
        {
            DutyTable[data.id] = data;
        }

        foreach (EffectData data in dl.EffectTable)
        {
            EffectTable[data.id] = data;
        }

        foreach (EquipadvanceData data in dl.EquipadvanceTable)
        {
            EquipadvanceTable[data.id] = data;
        }

        // GetSystemData(20, id) finds an ErrorcodeData only after this loop has run. Before that,
        // every error id lookup returns null.
        foreach (ErrorcodeData data in dl.ErrorcodeTable)
        {
            ErrorcodeTable[data.id] = data;
        }

        foreach (EventData data in dl.EventTable)
        {
            EventTable[data.id] = data;
        }

        foreach (ExchangeData data in dl.ExchangeTable)
        {
            ExchangeTable[data.id] = data;
        }

        foreach (ExpData data in dl.ExpTable)
        {
            ExpTable[data.id] = data;
        }

        foreach (ExpressionData data in dl.ExpressionTable)
        {
            ExpressionTable[data.id] = data;
        }

        foreach (GuideData data in dl.GuideTable)
        {
            GuideTable[data.id] = data;
        }

        foreach (HeadiconData data in dl.HeadiconTable)
        {
            // HeadiconTable uses the same overwrite rule: the last record in the list with a given
            // id is the one stored.
            HeadiconTable[data.id] = data;
        }

        foreach (IllustratedData data in dl.IllustratedTable)
        {
            IllustratedTable[data.id] = data;
        }

        foreach (IntegralcoefficientData data in dl.IntegralcoefficientTable)
        {
            IntegralcoefficientTable[data.id] = data;
        }

        foreach (IntegrationData data in dl.IntegrationTable)
        {
            IntegrationTable[data.id] = data;
        }

        // Since keys come from data.id, a record's position in dl.ItemTable has no effect on how
        // it is found. Only its id matters, for example 12 in GetSystemData(30, 12).
        foreach (ItemData data in dl.ItemTable)
        {
            ItemTable[data.id] = data;
        }

        foreach (LeagueData data in dl.LeagueTable)
        {
            LeagueTable[data.id] = data;
        }

        foreach (LikeabilityData data in dl.LikeabilityTable)
        {
            LikeabilityTable[data.id] = data;
        }

        foreach (LimitedstoresData data in dl.LimitedstoresTable)
        {
            LimitedstoresTable[data.id] = data;
        }

        foreach (LoadingtipsData data in dl.LoadingtipsTable)
        {
            LoadingtipsTable[data.id] = data;
        }

        foreach (LoginawardData data in dl.LoginawardTable)
        {
            LoginawardTable[data.id] = data;
        }

        foreach (MailtemplateData data in dl.MailtemplateTable)
        {
            MailtemplateTable[data.id] = data;
        }

        foreach (MakemoneyData data in dl.MakemoneyTable)
        {
            MakemoneyTable[data.id] = data;
        }

        foreach (MazeData data in dl.MazeTable)
        {
            MazeTable[data.id] = data;
        }

        foreach (MazeeventData data in dl.MazeeventTable)
        {
            MazeeventTable[data.id] = data;
        }

        foreach (MeritshopData data in dl.MeritshopTable)
        {
            MeritshopTable[data.id] = data;
        }

        foreach (ModelData data in dl.ModelTable)
        {
            ModelTable[data.id] = data;
        }

        foreach (MonsterData data in dl.MonsterTable)
        {
            MonsterTable[data.id] = data;
        }

        foreach (MonsterlevelData data in dl.MonsterlevelTable)
        {
            MonsterlevelTable[data.id] = data;
        }

        // MultilanguageTable is filled like the others, so code 44 lookups depend entirely on the
        // ids in dl.MultilanguageTable.
        foreach (MultilanguageData data in dl.MultilanguageTable)
        {
            MultilanguageTable[data.id] = data;
        }

        // NewslotTable becomes code 45. This loop is the only place it gains entries inside this
        // class.
        foreach (NewslotData data in dl.NewslotTable)
        {
            NewslotTable[data.id] = data;
        }

        foreach (NoticeData data in dl.NoticeTable)
        {
            NoticeTable[data.id] = data;
        }

        foreach (OutfitData data in dl.OutfitTable)
        {
            OutfitTable[data.id] = data;
        }

        foreach (PartData data in dl.PartTable)
        {
            PartTable[data.id] = data;
        }

        foreach (PropbaseData data in dl.PropbaseTable)
        {
            PropbaseTable[data.id] = data;
        }

        foreach (QuestrewardData data in dl.QuestrewardTable)
        {
            QuestrewardTable[data.id] = data;
        }

        foreach (QuestsData data in dl.QuestsTable)
        {
            QuestsTable[data.id] = data;
        }

        foreach (RankingData data in dl.RankingTable)
        {
            RankingTable[data.id] = data;
        }

        foreach (RankingawardData data in dl.RankingawardTable)
        {
            RankingawardTable[data.id] = data;
        }

        foreach (ReactionData data in dl.ReactionTable)
        {
            ReactionTable[data.id] = data;
        }

        foreach (RechargeData data in dl.RechargeTable)
        {
            RechargeTable[data.id] = data;
        }

        foreach (ResistanceData data in dl.ResistanceTable)
        {
            ResistanceTable[data.id] = data;
        }

        foreach (RewardData data in dl.RewardTable)
        {
            RewardTable[data.id] = data;
        }

        // RoleTable is filled here and read through code 58. RoleactionTable and RolelevelTable
        // follow in the next two loops, matching codes 59 and 60.
        foreach (RoleData data in dl.RoleTable)
        {
            RoleTable[data.id] = data;
        }

        foreach (RoleactionData data in dl.RoleactionTable)
        {
            RoleactionTable[data.id] = data;
        }

        foreach (RolelevelData data in dl.RolelevelTable)
        {
            RolelevelTable[data.id] = data;
        }

        foreach (SceneData data in dl.SceneTable)
        {
            SceneTable[data.id] = data;
        }

        foreach (ScenegoalData data in dl.ScenegoalTable)
        {
            ScenegoalTable[data.id] = data;
        }

        // SevendayawardTable is keyed by id like every table, so a gap in the ids leaves no entry
        // for the missing number, and a lookup for it returns null.
        foreach (SevendayawardData data in dl.SevendayawardTable)
        {
            SevendayawardTable[data.id] = data;
        }

        foreach (SkillData data in dl.SkillTable)
        {
            SkillTable[data.id] = data;
        }

        foreach (SlotlevelData data in dl.SlotlevelTable)
        {
            SlotlevelTable[data.id] = data;
        }

        foreach (SociatyshopData data in dl.SociatyshopTable)
        {
            SociatyshopTable[data.id] = data;
        }

        foreach (SoundData data in dl.SoundTable)
        {
            SoundTable[data.id] = data;
        }

        foreach (StrengthenData data in dl.StrengthenTable)
        {
            StrengthenTable[data.id] = data;
        }

        foreach (SupportData data in dl.SupportTable)
        {
            SupportTable[data.id] = data;
        }

        // SysconfTable entries written here are what a whole-table request for code 70 enumerates.
        foreach (SysconfData data in dl.SysconfTable)
        {
            SysconfTable[data.id] = data;
        }

        foreach (TaskData data in dl.TaskTable)
        {
            TaskTable[data.id] = data;
        }

        foreach (TowerData data in dl.TowerTable)
        {
            TowerTable[data.id] = data;
        }

        foreach (VipData data in dl.VipTable)
        {
            VipTable[data.id] = data;
        }

        foreach (WeaponData data in dl.WeaponTable)
        {
            WeaponTable[data.id] = data;
        }

        // This last loop matches the last field and case 75. Init returns once this list is
        // copied, so all tables reflect dl together only after the whole method finishes without
        // an exception.
        foreach (WheeloffortuneData data in dl.WheeloffortuneTable)
        {
            WheeloffortuneTable[data.id] = data;
        }
    }



}
