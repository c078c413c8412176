/*
 * Holds four integer stat values (attack, defence, hit points and damage reduction) as a
 * protobuf-net message.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoRefineAttribute
	{
		[ProtoMember(1)]
		public int Atk { get; set; }

		[ProtoMember(2)]
		public int Def { get; set; }

		[ProtoMember(3)]
		public int Hp { get; set; }

		[ProtoMember(4)]
		public int DamageReduction { get; set; }
	}
}
