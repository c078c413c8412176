/*
 * Holds the game's static configuration in a Unity ScriptableObject, with one list per table and
 * each list named after its row type. Every field is a public List that starts empty, so a new
 * instance never exposes a null table. The class holds data only and has no methods of its own.
 * Row types such as ExpData, VipData, WeaponData, OutfitData, AddonsData and DevelopmentData are
 * read elsewhere in this document through the command channel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity saves a ScriptableObject's public fields into its asset when their element types are
/// serializable. The inspector shows these lists in the order they are declared here.
/// </summary>
public class DataList : ScriptableObject
{
    /// <summary>
    /// Each table is created as a new empty list, so code that reads a table on a fresh instance
    /// sees Count 0 rather than a null reference. An asset loaded from disk fills these lists from
    /// its saved contents.
    /// </summary>
    public List<ActivityData> ActivityTable = new List<ActivityData>();
    /// <summary>
    /// AddonsData rows carry coreHP. ViewItemBusinessObject.ShowUpPower adds coreHP / 5 with
    /// integer division, so a coreHP of 14 adds 2.
    /// </summary>
    public List<AddonsData> AddonsTable = new List<AddonsData>();
    public List<AddonsactionData> AddonsactionTable = new List<AddonsactionData>();
    public List<AiData> AiTable = new List<AiData>();
    public List<BattlesceneData> BattlesceneTable = new List<BattlesceneData>();
    public List<BookpointData> BookpointTable = new List<BookpointData>();
    public List<BuffData> BuffTable = new List<BuffData>();
    public List<BulletData> BulletTable = new List<BulletData>();
    public List<BulletgroupData> BulletgroupTable = new List<BulletgroupData>();
    public List<BuyenergyData> BuyenergyTable = new List<BuyenergyData>();
    public List<ChapterData> ChapterTable = new List<ChapterData>();
    public List<ClothesData> ClothesTable = new List<ClothesData>();
    public List<CodeawardData> CodeawardTable = new List<CodeawardData>();
    public List<CombineData> CombineTable = new List<CombineData>();
    /// <summary>
    /// DevelopmentData rows carry an id. GameUserBusinessObject.SetDevData uses that id as the key
    /// when it seeds one zeroed development record per row.
    /// </summary>
    public List<DevelopmentData> DevelopmentTable = new List<DevelopmentData>();
    public List<DramaData> DramaTable = new List<DramaData>();
    public List<DropData> DropTable = new List<DropData>();
    public List<DutyData> DutyTable = new List<DutyData>();
    public List<EffectData> EffectTable = new List<EffectData>();
    public List<EquipadvanceData> EquipadvanceTable = new List<EquipadvanceData>();
    public List<ErrorcodeData> ErrorcodeTable = new List<ErrorcodeData>();
    public List<EventData> EventTable = new List<EventData>();
    public List<ExchangeData> ExchangeTable = new List<ExchangeData>();

    /// <summary>
    /// ExpData rows carry maxEnergy. GameUserBusinessObject adds it to a VipData maxpower to get
    /// the player's energy cap.
    /// </summary>
    public List<ExpData> ExpTable = new List<ExpData>();
    public List<ExpressionData> ExpressionTable = new List<ExpressionData>();
    public List<GuideData> GuideTable = new List<GuideData>();
    public List<HeadiconData> HeadiconTable = new List<HeadiconData>();
    public List<IllustratedData> IllustratedTable = new List<IllustratedData>();
    public List<IntegralcoefficientData> IntegralcoefficientTable = new List<IntegralcoefficientData>();
    public List<IntegrationData> IntegrationTable = new List<IntegrationData>();
    public List<ItemData> ItemTable = new List<ItemData>();
    public List<LeagueData> LeagueTable = new List<LeagueData>();
    public List<LikeabilityData> LikeabilityTable = new List<LikeabilityData>();
    public List<LimitedstoresData> LimitedstoresTable = new List<LimitedstoresData>();
    public List<LoadingtipsData> LoadingtipsTable = new List<LoadingtipsData>();
    public List<LoginawardData> LoginawardTable = new List<LoginawardData>();
    public List<MailtemplateData> MailtemplateTable = new List<MailtemplateData>();
    public List<MakemoneyData> MakemoneyTable = new List<MakemoneyData>();
    public List<MazeData> MazeTable = new List<MazeData>();
    public List<MazeeventData> MazeeventTable = new List<MazeeventData>();
    public List<MeritshopData> MeritshopTable = new List<MeritshopData>();
    public List<ModelData> ModelTable = new List<ModelData>();
    public List<MonsterData> MonsterTable = new List<MonsterData>();
    public List<MonsterlevelData> MonsterlevelTable = new List<MonsterlevelData>();
    public List<MultilanguageData> MultilanguageTable = new List<MultilanguageData>();
    public List<NewslotData> NewslotTable = new List<NewslotData>();
    public List<NoticeData> NoticeTable = new List<NoticeData>();
    /// <summary>
    /// OutfitData rows carry coreDefence and coreHP. ShowUpPower counts them as 5 × coreDefence +
    /// coreHP / 5.
    /// </summary>
    public List<OutfitData> OutfitTable = new List<OutfitData>();
    public List<PartData> PartTable = new List<PartData>();
    public List<PropbaseData> PropbaseTable = new List<PropbaseData>();
    public List<QuestrewardData> QuestrewardTable = new List<QuestrewardData>();
    public List<QuestsData> QuestsTable = new List<QuestsData>();
    public List<RankingData> RankingTable = new List<RankingData>();
    public List<RankingawardData> RankingawardTable = new List<RankingawardData>();
    public List<ReactionData> ReactionTable = new List<ReactionData>();
    public List<RechargeData> RechargeTable = new List<RechargeData>();
    public List<ResistanceData> ResistanceTable = new List<ResistanceData>();
    public List<RewardData> RewardTable = new List<RewardData>();
    public List<RoleData> RoleTable = new List<RoleData>();
    public List<RoleactionData> RoleactionTable = new List<RoleactionData>();
    public List<RolelevelData> RolelevelTable = new List<RolelevelData>();
    public List<SceneData> SceneTable = new List<SceneData>();
    public List<ScenegoalData> ScenegoalTable = new List<ScenegoalData>();
    public List<SevendayawardData> SevendayawardTable = new List<SevendayawardData>();
    public List<SkillData> SkillTable = new List<SkillData>();
    public List<SlotlevelData> SlotlevelTable = new List<SlotlevelData>();
    public List<SociatyshopData> SociatyshopTable = new List<SociatyshopData>();
    public List<SoundData> SoundTable = new List<SoundData>();
    public List<StrengthenData> StrengthenTable = new List<StrengthenData>();
    public List<SupportData> SupportTable = new List<SupportData>();
    public List<SysconfData> SysconfTable = new List<SysconfData>();
    public List<TaskData> TaskTable = new List<TaskData>();
    public List<TowerData> TowerTable = new List<TowerData>();

    /// <summary>
    /// VipData rows carry maxpower. GameUserBusinessObject looks up VIP data with vipLevel + 1, so
    /// a player at VIP level 0 reads the entry requested with key 1.
    /// </summary>
    public List<VipData> VipTable = new List<VipData>();
    /// <summary>
    /// WeaponData rows carry coreAttack, which ShowUpPower doubles. A coreAttack of 30 adds 60.
    /// </summary>
    public List<WeaponData> WeaponTable = new List<WeaponData>();
    public List<WheeloffortuneData> WheeloffortuneTable = new List<WheeloffortuneData>();
}
