/*
 * Forms one request message that puts routing fields (op, session, user, message and action ids)
 * under tags 1 to 5, and the parameters of many operations in banded tag ranges above them. A
 * given request fills only a few fields. protobuf-net omits zero, false and null values, so the
 * unused fields cost nothing on the wire. Only the drops list is created in the constructor.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class RequestDataPack
	{
		public RequestDataPack()
		{
            // Because drops is created here, a request without tag 116 entries reads back with an
            // empty list, not null.
            drops = new List<ProtoDropItem>();
		}

		[ProtoMember(1)]
		public string op
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public string sessionId
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int userId
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int msgId
		{
			get;
			set;
		}

		[ProtoMember(5)]
		public int actionId
		{
			get;
			set;
		}

		/// <summary>
		/// Tags from 101 upward need a two-byte key. Tag 101 as a string gives (101 &lt;&lt; 3) | 2
		/// = 810, which is written as AA 06.
		/// </summary>
		[ProtoMember(101)]
		public string pid
		{
			get;
			set;
		}

		[ProtoMember(102)]
		public string pwd
		{
			get;
			set;
		}

		[ProtoMember(103)]
		public string deviceID
		{
			get;
			set;
		}

		[ProtoMember(104)]
		public string retailID
		{
			get;
			set;
		}

		[ProtoMember(105)]
		public string flag
		{
			get;
			set;
		}

		[ProtoMember(106)]
		public string nickName
		{
			get;
			set;
		}

		[ProtoMember(107)]
		public string cardNo
		{
			get;
			set;
		}

		[ProtoMember(108)]
		public int girlID
		{
			get;
			set;
		}

		[ProtoMember(109)]
		public int times
		{
			get;
			set;
		}

		[ProtoMember(110)]
		public int itemID
		{
			get;
			set;
		}

		[ProtoMember(111)]
		public ProtoGirlEquipPosition equipPosition
		{
			get;
			set;
		}

		[ProtoMember(112)]
		public int sceneID
		{
			get;
			set;
		}

		[ProtoMember(113)]
		public int fightTime
		{
			get;
			set;
		}

		[ProtoMember(114)]
		public int star
		{
			get;
			set;
		}

		[ProtoMember(115)]
		public int coin
		{
			get;
			set;
		}

		/// <summary>
		/// Each ProtoDropItem is written as its own length-delimited tag-116 entry.
		/// </summary>
		[ProtoMember(116)]
		public List<ProtoDropItem> drops
		{
			get;
			set;
		}

		[ProtoMember(117)]
		public int attrs
		{
			get;
			set;
		}

		[ProtoMember(118)]
		public int chapterID
		{
			get;
			set;
		}

		[ProtoMember(119)]
		public ProtoChapterAward award
		{
			get;
			set;
		}

		[ProtoMember(120)]
		public int taskID
		{
			get;
			set;
		}

		[ProtoMember(121)]
		public string mailID
		{
			get;
			set;
		}

		[ProtoMember(122)]
		public int lv
		{
			get;
			set;
		}

		[ProtoMember(123)]
		public int index
		{
			get;
			set;
		}

		[ProtoMember(124)]
		public int headID
		{
			get;
			set;
		}

		[ProtoMember(125)]
		public int friendID
		{
			get;
			set;
		}

		[ProtoMember(126)]
		public int count
		{
			get;
			set;
		}

		[ProtoMember(127)]
		public int hotCount
		{
			get;
			set;
		}

		[ProtoMember(128)]
		public int comboCount
		{
			get;
			set;
		}

		[ProtoMember(129)]
		public int health
		{
			get;
			set;
		}

		[ProtoMember(130)]
		public int bedamage
		{
			get;
			set;
		}

		[ProtoMember(131)]
		public int typeID
		{
			get;
			set;
		}

		[ProtoMember(132)]
		public int deveID
		{
			get;
			set;
		}

		[ProtoMember(133)]
		public int guideID
		{
			get;
			set;
		}

		[ProtoMember(134)]
		public int rockerType
		{
			get;
			set;
		}

		/// <summary>
		/// Tags 201 to 213 form another band that mixes strings, an int score, a bool value and the
		/// long clientVersion.
		/// </summary>
		[ProtoMember(201)]
		public string uid
		{
			get;
			set;
		}

		[ProtoMember(202)]
		public string token
		{
			get;
			set;
		}

		[ProtoMember(203)]
		public string tokenExpire
		{
			get;
			set;
		}

		[ProtoMember(204)]
		public string sign
		{
			get;
			set;
		}

		[ProtoMember(205)]
		public int score
		{
			get;
			set;
		}

		[ProtoMember(206)]
		public string appId
		{
			get;
			set;
		}

		[ProtoMember(207)]
		public string cId
		{
			get;
			set;
		}

		[ProtoMember(208)]
		public string idfa
		{
			get;
			set;
		}

		[ProtoMember(209)]
		public string name
		{
			get;
			set;
		}

		/// <summary>
		/// protobuf-net writes true as varint 1 and omits false.
		/// </summary>
		[ProtoMember(210)]
		public bool value
		{
			get;
			set;
		}

		/// <summary>
		/// clientVersion is a long, so it is a 64-bit varint and can hold values beyond the int
		/// range.
		/// </summary>
		[ProtoMember(211)]
		public long clientVersion
		{
			get;
			set;
		}


		[ProtoMember(212)]
		public string ordId
		{
			get;
			set;
		}

		[ProtoMember(213)]
		public int clothesId
		{
			get;
			set;
		}

		/// <summary>
		/// Tags 301 to 321 form a further band. Like the others, these must not be renumbered,
		/// because a reader matches values by number alone.
		/// </summary>
		[ProtoMember(301)]
		public int wave
		{
			get;
			set;
		}

		[ProtoMember(302)]
		public int isRelive
		{
			get;
			set;
		}

		[ProtoMember(303)]
		public int secondGirlId
		{
			get;
			set;
		}

		[ProtoMember(304)]
		public int randomSceneAwardId
		{
			get;
			set;
		}

		[ProtoMember(305)]
		public int randomSceneAwardIndex
		{
			get;
			set;
		}

		[ProtoMember(306)]
		public string pluginId
		{
			get;
			set;
		}

		[ProtoMember(307)]
		public int pluginPosition
		{
			get;
			set;
		}

		[ProtoMember(308)]
		public int operateType { get; set; }

		[ProtoMember(309)]
		public int refineCosumeType { get; set; }

		[ProtoMember(310)]
		public int refineCount { get; set; }

		/// <summary>
		/// Unlike drops, this list is not created by the constructor, so it is null when the
		/// message holds no tag 311 entries.
		/// </summary>
		[ProtoMember(311)]
		public List<string> materialList { get; set; }

		[ProtoMember(312)]
		public int rankingId { get; set; }

		[ProtoMember(313)]
		public string unionId { get; set; }

		[ProtoMember(314)]
		public string unionName { get; set; }

		[ProtoMember(315)]
		public string notice { get; set; }

		[ProtoMember(316)]
		public bool isOpen { get; set; }

		[ProtoMember(317)]
		public int level { get; set; }

		[ProtoMember(318)]
		public int battlePower { get; set; }

		[ProtoMember(319)]
		public int changeId { get; set; }

		[ProtoMember(320)]
		public int donateType { get; set; }

		[ProtoMember(321)]
		public int targetId { get; set; }


		/// <summary>
		/// Tags 400 and 401 sit outside the 301 to 321 band. Each still takes a two-byte key, since
		/// 400 &lt;&lt; 3 = 3200 is below 16384.
		/// </summary>
		[ProtoMember(400)]
		public int questScore { get; set; }

		[ProtoMember(401)]
		public int Language { get; set; }
	}
}
