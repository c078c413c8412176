/*
 * Carries a player's account snapshot as a protobuf-net contract: currencies, energy, level and
 * experience, VIP data, progress nodes, card timers, star counts and union membership. Each
 * ProtoMember number is the field's key on the wire. Renaming a property leaves the encoding
 * unchanged. Changing or reusing a number breaks exchange with any peer that uses the old
 * numbering.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoGameUser
	{
		[ProtoMember(1)]
		public string nickName { get; set; }

		[ProtoMember(2)]
		public int energy { get; set; }

		[ProtoMember(3)]
		public int energySec { get; set; }

		[ProtoMember(4)]
		public int coin { get; set; }

		[ProtoMember(5)]
		public int crystal { get; set; }

		[ProtoMember(6)]
		public int level { get; set; }

		[ProtoMember(7)]
		public int experience { get; set; }

		[ProtoMember(8)]
		public int poolExperience { get; set; }

		[ProtoMember(9)]
		public int vipLevel { get; set; }

		[ProtoMember(10)]
		public int vipExperience { get; set; }

		[ProtoMember(11)]
		public int guideNode { get; set; }

		[ProtoMember(12)]
		public int storyNode { get; set; }

		/// <summary>
		/// Tag numbers need not be contiguous, and 13 to 15 are not used by this class.
		/// protobuf-net skips a value that arrives under an unused number rather than mapping it to
		/// a property.
		/// </summary>
		[ProtoMember(16)]
		public int sex { get; set; }

		[ProtoMember(17)]
		public int headIcon { get; set; }

		[ProtoMember(18)]
		public int vipRewardMark { get; set; }

		[ProtoMember(19)]
		public int friendPoint { get; set; }

		[ProtoMember(20)]
		public int bossSceneTime { get; set; }

		[ProtoMember(21)]
		public int SExchangeTime { get; set; }

		[ProtoMember(22)]
		public int monthCardTime { get; set; }

		[ProtoMember(23)]
		public int isLifetimeMember { get; set; }

		[ProtoMember(24)]
		public int loginDailyKey { get; set; }

		/// <summary>
		/// For the bool and int members, a false or zero value reads back the same whether or not
		/// it was sent, because that is the default either way.
		/// </summary>
		[ProtoMember(25)]
		public bool isDailyFirstLogin { get; set; }

		[ProtoMember(26)]
		public bool hasCharged { get; set; }

		[ProtoMember(100)]
		public int TrainCardNum { get; set; }

		[ProtoMember(110)]
		public int TrainCardBuyNum { get; set; }

		/// <summary>
		/// protobuf-net writes the elements as a repeated field, with no marker for an empty list.
		/// An empty list and null therefore read back alike, so code that reads chargedTypes should
		/// allow null.
		/// </summary>
		[ProtoMember(111)]
		public List<int> chargedTypes { get; set; }

		[ProtoMember(112)]
		public int silverStarNum { get; set; }

		[ProtoMember(113)]
		public int goldStarNum { get; set; }

		[ProtoMember(114)]
		public bool showLM { get; set; }

		[ProtoMember(115)]
		public string LMURL { get; set; }

		[ProtoMember(201)]
		public int shancoin { get; set; }

		[ProtoMember(301)]
		public int sceneScore { get; set; }

		[ProtoMember(302)]
		public int pluginsCapacity { get; set; }

		[ProtoMember(305)]
		public int TechnologyPoint { get; set; }

		[ProtoMember(306)]
		public int sevenDayAwardGetedDays { get; set; }

		[ProtoMember(307)]
		public int sevenDaySurplusGetDays { get; set; }

		[ProtoMember(308)]
		public string UnionId { get; set; }

		[ProtoMember(309)]
		public int UnionContribution { get; set; }

		[ProtoMember(310)]
		public int DailyUnionContribution { get; set; }

		[ProtoMember(311)]
		public int UnionCoin { get; set; }

		[ProtoMember(312)]
		public int ClimbTowerMaxFloor { get; set; }

		[ProtoMember(313)]
		public int ClimbTowerCurrentFloor { get; set; }

		[ProtoMember(400)]
		public int MonthCardATime { get; set; }

		[ProtoMember(401)]
		public int SeasonCardTime { get; set; }

	}
}
