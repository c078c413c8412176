/*
 * Holds maze progress for protobuf-net: point and step totals, the current floor, and per-floor
 * maps, each holding a list of cells with a position, event id and random flag. The constructors
 * create the lists, so an absent repeated field reads back as an empty list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserMaze
	{
		public ProtoUserMaze()
		{
			Maps = new List<ProtoMazeMap>();
		}

		[ProtoMember(1)]
		public int Point
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int StepNumber
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int CurrentFloorId
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public List<ProtoMazeMap> Maps { get; set; }
	}

	[ProtoContract]
	[Serializable]
	public class ProtoMazeMap
	{
		public ProtoMazeMap()
		{
			Cells = new List<ProtoMazeMapCell>();
		}

		[ProtoMember(1)]
		public int FloorId { get; set; }

		[ProtoMember(2)]
		public int LastPosition { get; set; }

		[ProtoMember(3)]
		public List<ProtoMazeMapCell> Cells { get; set; }
	}

	[ProtoContract]
	[Serializable]
	public class ProtoMazeMapCell
	{
		public ProtoMazeMapCell()
		{
		}

		[ProtoMember(1)]
		public int Position { get; set; }

		[ProtoMember(2)]
		public int EventId { get; set; }

		/// <summary>
		/// Tag 3 is not used in this message, and IsRandom must stay at 4 so the number matches
		/// what peers send.
		/// </summary>
		[ProtoMember(4)]
		public bool IsRandom { get; set; }
	}
}
