/*
 * Serialized state of one board cell: item type, power-up effect and blocked flag.
 */
using ProtoBuf;

namespace GameModel
{
	[ProtoContract]
	public struct SerializedCell
	{
		[ProtoMember(100)]
		public CellType CellType;

		[ProtoMember(200)]
		public EffectType EffectType;

		[ProtoMember(300)]
		public bool IsBlocked;
	}
}
