using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Stock-keeping unit of an item. The client reads none of its fields.
	/// </summary>
	[ProtoContract()]
	[Serializable()]
	public class ItemSku
	{
	}
}
