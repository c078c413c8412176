/*
 * Describes one owned girl for protobuf-net: level, experience, enhancement and favor progress,
 * and four equipment slots given both as ids and as full ProtoUserItem records. It also carries
 * duty state, a clothes id, a timed buff and three plugin strings.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserGirl
	{
		public ProtoUserGirl()
		{
		}

		[ProtoMember(1)]
		public int girlID
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public ProtoGirlStatus status
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int level
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int experience
		{
			get;
			set;
		}

		[ProtoMember(5)]
		public int strongLevel
		{
			get;
			set;
		}

		[ProtoMember(6)]
		public int num
		{
			get;
			set;
		}

		[ProtoMember(7)]
		public int favorLevel
		{
			get;
			set;
		}

		[ProtoMember(8)]
		public int favorExperience
		{
			get;
			set;
		}

		/// <summary>
		/// Tags 9 to 12 carry bare int ids, and tags 13 to 16 carry whole ProtoUserItem messages
		/// for the same four slots, each written length-delimited.
		/// </summary>
		[ProtoMember(9)]
		public int weapon1
		{
			get;
			set;
		}

		[ProtoMember(10)]
		public int weapon2
		{
			get;
			set;
		}

		[ProtoMember(11)]
		public int outfit
		{
			get;
			set;
		}

		[ProtoMember(12)]
		public int addons
		{
			get;
			set;
		}

		[ProtoMember(13)]
		public ProtoUserItem weaponInfo1
		{
			get;
			set;
		}

		[ProtoMember(14)]
		public ProtoUserItem weaponInfo2
		{
			get;
			set;
		}

		[ProtoMember(15)]
		public ProtoUserItem outfitInfo
		{
			get;
			set;
		}

		[ProtoMember(16)]
		public ProtoUserItem addonsInfo
		{
			get;
			set;
		}

		[ProtoMember(17)]
		public ProtoDutyStatus dutyStatus
		{
			get;
			set;
		}

		[ProtoMember(18)]
		public int dutyTypeID
		{
			get;
			set;
		}

		[ProtoMember(19)]
		public int dutyStartTime
		{
			get;
			set;
		}

		[ProtoMember(20)]
		public int clothesID
		{
			get;
			set;
		}

		/// <summary>
		/// The tags jump from 20 to 30 and then to 301. Gaps cost nothing on the wire, but each
		/// number must stay fixed so both ends agree.
		/// </summary>
		[ProtoMember(30)]
		public int presentBuff
		{
			get;
			set;
		}

		[ProtoMember(31)]
		public int presentBuffRemainTimes
		{
			get;
			set;
		}

		[ProtoMember(32)]
		public int presentBuffEndTime
		{
			get;
			set;
		}

		/// <summary>
		/// Tags of 16 and above need a two-byte key. For tag 301 as a string, (301 &lt;&lt; 3) | 2
		/// = 2410, which is written as the bytes EA 12.
		/// </summary>
		[ProtoMember(301)]
		public string plugin1
		{
			get;
			set;
		}

		[ProtoMember(302)]
		public string plugin2
		{
			get;
			set;
		}

		[ProtoMember(303)]
		public string plugin3
		{
			get;
			set;
		}
	}
}
