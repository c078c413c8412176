using System;
using System.Collections.Generic;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// One reply packet for all operations, answering a RequestDataPack with the same op. Only the
	/// parts an op changed are filled in.
	/// </summary>
	[ProtoContract()]
	[Serializable()]
	public class ResponseDataPack
	{
		/// <summary>
		/// scoreawards starts empty, because its readers count it without a null check. The other
		/// lists stay null when the reply carries none.
		/// </summary>
		public ResponseDataPack()
		{
			scoreawards = new Dictionary<int, bool>();
		}

		/// <summary>
		/// Tags 1 to 6 form the common header. Tags 101 and up carry the data of particular operations.
		/// </summary>
		[ProtoMember(1)]
		public string op
		{
			get;
			set;
		}

		/// <summary>
		/// 0 means success; any other value is an error code that the client shows in an alert.
		/// </summary>
		[ProtoMember(2)]
		public int ret
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public string sid
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int uid
		{
			get;
			set;
		}

		/// <summary>
		/// Server time in unix seconds.
		/// </summary>
		[ProtoMember(5)]
		public int stamp
		{
			get;
			set;
		}

		/// <summary>
		/// A notice of the form "code#text": the error code's text with "#1" replaced by text.
		/// </summary>
		[ProtoMember(6)]
		public string msg
		{
			get;
			set;
		}

		[ProtoMember(101)]
		public int adSwitch
		{
			get;
			set;
		}

		/// <summary>
		/// Switches copied to Const on every successful reply.
		/// </summary>
		[ProtoMember(102)]
		public bool chargeSwitch
		{
			get;
			set;
		}

		[ProtoMember(103)]
		public bool isShowVip
		{
			get;
			set;
		}

		[ProtoMember(104)]
		public bool isShowMemberCard
		{
			get;
			set;
		}

		[ProtoMember(105)]
		public int siteShow
		{
			get;
			set;
		}

		[ProtoMember(106)]
		public string siteUrl
		{
			get;
			set;
		}

		/// <summary>
		/// 0 means absent; the client then uses 3.
		/// </summary>
		[ProtoMember(107)]
		public int energyRecoverSpan
		{
			get;
			set;
		}

		/// <summary>
		/// Versions newer than the client's make it offer an update and drop the reply.
		/// </summary>
		[ProtoMember(108)]
		public string ClientVersion
		{
			get;
			set;
		}

		[ProtoMember(109)]
		public string SourceVersion
		{
			get;
			set;
		}

		/// <summary>
		/// The player's data. A null part leaves the client's copy as it is.
		/// </summary>
		[ProtoMember(110)]
		public ProtoGameUser user
		{
			get;
			set;
		}

		[ProtoMember(111)]
		public List<ProtoUserDevelopment> developments
		{
			get;
			set;
		}

		[ProtoMember(112)]
		public List<ProtoDevData> devData
		{
			get;
			set;
		}

		[ProtoMember(113)]
		public List<ProtoServerActivity> activitys
		{
			get;
			set;
		}

		[ProtoMember(114)]
		public List<ProtoUserChapter> chapters
		{
			get;
			set;
		}

		[ProtoMember(115)]
		public ProtoUserCore core
		{
			get;
			set;
		}

		[ProtoMember(116)]
		public List<ProtoUserCount> counts
		{
			get;
			set;
		}

		[ProtoMember(117)]
		public List<ProtoUserItem> items
		{
			get;
			set;
		}

		[ProtoMember(118)]
		public Dictionary<int, bool> sequiplist
		{
			get;
			set;
		}

		[ProtoMember(119)]
		public List<ProtoUserGirl> girls
		{
			get;
			set;
		}

		[ProtoMember(120)]
		public List<ProtoUserScene> scenes
		{
			get;
			set;
		}

		[ProtoMember(121)]
		public List<ProtoDropItem> drops
		{
			get;
			set;
		}

		[ProtoMember(122)]
		public List<ProtoUserTask> tasks
		{
			get;
			set;
		}

		[ProtoMember(123)]
		public List<ProtoViewItem> viewitems
		{
			get;
			set;
		}

		[ProtoMember(124)]
		public List<ProtoUserMail> mails
		{
			get;
			set;
		}

		[ProtoMember(125)]
		public List<ProtoUserFriend> friends
		{
			get;
			set;
		}

		[ProtoMember(126)]
		public List<ProtoUserFriend> employs
		{
			get;
			set;
		}

		[ProtoMember(127)]
		public List<ProtoUserAchievement> achievements
		{
			get;
			set;
		}

		[ProtoMember(128)]
		public ProtoUserQuests questInfo
		{
			get;
			set;
		}

		[ProtoMember(129)]
		public List<ProtoUserSupporter> supporters
		{
			get;
			set;
		}

		[ProtoMember(130)]
		public List<ProtoUserGirlClothes> clothes
		{
			get;
			set;
		}

		[ProtoMember(131)]
		public List<ProtoUserFragment> fragments
		{
			get;
			set;
		}

		[ProtoMember(132)]
		public List<ProtoUserPlugin> plugins
		{
			get;
			set;
		}

		[ProtoMember(133)]
		public Dictionary<int, bool> scoreawards
		{
			get;
			set;
		}

		[ProtoMember(134)]
		public List<ProtoShopItem> shopList
		{
			get;
			set;
		}

		[ProtoMember(135)]
		public int weekShopTime
		{
			get;
			set;
		}

		[ProtoMember(136)]
		public int remainShopSec
		{
			get;
			set;
		}

		/// <summary>
		/// The lucky list as JSON text.
		/// </summary>
		[ProtoMember(137)]
		public string WheelOfFortuneRanking
		{
			get;
			set;
		}

		[ProtoMember(138)]
		public int WheelOfFortuneRewardIndex
		{
			get;
			set;
		}

		[ProtoMember(139)]
		public List<string> WheelOfFortuneRewards
		{
			get;
			set;
		}

		[ProtoMember(140)]
		public Dictionary<int, int> WheelCostCrystals
		{
			get;
			set;
		}

		[ProtoMember(141)]
		public long Ticks
		{
			get;
			set;
		}

		[ProtoMember(142)]
		public Dictionary<ProtoActivitys, long> ActivitysTicks
		{
			get;
			set;
		}

		[ProtoMember(143)]
		public List<ProtoLimitedStoresItem> LimitedStoresItems
		{
			get;
			set;
		}

		[ProtoMember(144)]
		public List<ProtoRanking> rankinglist
		{
			get;
			set;
		}

		[ProtoMember(145)]
		public List<int> openrankinglist
		{
			get;
			set;
		}

		[ProtoMember(146)]
		public List<ProtoUnion> unions
		{
			get;
			set;
		}

		[ProtoMember(147)]
		public List<string> requestedunions
		{
			get;
			set;
		}

		[ProtoMember(148)]
		public ProtoUnionInfo unionInfo
		{
			get;
			set;
		}

		[ProtoMember(149)]
		public List<ProtoUnionMemberInfo> unionMemebers
		{
			get;
			set;
		}

		[ProtoMember(150)]
		public List<ProtoUnionMemberInfo> unionRequesters
		{
			get;
			set;
		}

		[ProtoMember(151)]
		public List<int> DailyBuyUnionGoods
		{
			get;
			set;
		}

		[ProtoMember(152)]
		public List<ProtoPrivateLetter> PrivateLetters
		{
			get;
			set;
		}

		[ProtoMember(153)]
		public ProtoRoomInfo roominfo
		{
			get;
			set;
		}

		/// <summary>
		/// Another player's details, as asked for by get_friendinfo.
		/// </summary>
		[ProtoMember(154)]
		public ProtoUserFriend friendInfo
		{
			get;
			set;
		}

		[ProtoMember(155)]
		public List<int> NoticeList
		{
			get;
			set;
		}

		[ProtoMember(156)]
		public List<int> BanList
		{
			get;
			set;
		}

		[ProtoMember(157)]
		public int BirthdayOfGirl
		{
			get;
			set;
		}

		[ProtoMember(158)]
		public int Exp
		{
			get;
			set;
		}

		[ProtoMember(159)]
		public int Coin
		{
			get;
			set;
		}

		[ProtoMember(160)]
		public int baseScore
		{
			get;
			set;
		}

		[ProtoMember(161)]
		public float scoreCoefficient
		{
			get;
			set;
		}

		/// <summary>
		/// The player's maze: its points, steps left, current floor and the floors' cells.
		/// </summary>
		[ProtoMember(301)]
		public ProtoUserMaze UserMaze
		{
			get;
			set;
		}

		/// <summary>
		/// The maze score shop's offers.
		/// </summary>
		[ProtoMember(302)]
		public List<ProtoIntegralStoresItem> IntegralStoresItems
		{
			get;
			set;
		}
	}
}
