/*
 * Carries one plugin for protobuf-net: a string id, its item id, enhance level and experience,
 * purify level, two ProtoRefineAttribute values, a loading flag and a refine count.
 */
using System;
using ProtoBuf;


namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserPlugin
	{
		public ProtoUserPlugin()
		{
		}

		[ProtoMember(1)]
		public string Id
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int ItemId
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int EnhanceLevel
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int EnhanceExp
		{
			get;
			set;
		}

		[ProtoMember(5)]
		public int PurifyLevel
		{
			get;
			set;
		}

		[ProtoMember(6)]
		public ProtoRefineAttribute Refine
		{
			get;
			set;
		}

		/// <summary>
		/// This has the same type as Refine but its own tag 7, so both values travel side by side
		/// in one message.
		/// </summary>
		[ProtoMember(7)]
		public ProtoRefineAttribute RefineTemp
		{
			get;
			set;
		}

		[ProtoMember(8)]
		public bool IsLoading
		{
			get;
			set;
		}

		[ProtoMember(9)]
		public int RefineCount
		{
			get;
			set;
		}
	}
}
