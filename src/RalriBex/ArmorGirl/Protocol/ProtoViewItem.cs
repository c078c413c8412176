/*
 * Carries an id, an amount, an int new marker and a rank level as a four-field protobuf-net
 * message.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable]
	public class ProtoViewItem
	{
		public ProtoViewItem()
		{
		}

        [ProtoMember(1)]
		public int id { get; set; }

		[ProtoMember(2)]
		public int num { get; set; }

        [ProtoMember(3)]
		public int isNew { get; set; }

        [ProtoMember(4)]
        public int RankLev { get; set; }
	}
}
