/*
 * Holds a 2D speed, a move time, a friction and a gravity. Clone returns a new instance with all
 * four fields copied, with the Vector2 copied by value.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet
{
	public class HitMovement
	{
		public Vector2 Speed;
		public float MoveTime;
		public float Friction;
		public float Gravity;

		public HitMovement()
		{
		}

		public HitMovement Clone()
		{
			return new HitMovement{
			Speed = Speed,
			MoveTime = MoveTime,
			Friction = Friction,
			Gravity = Gravity
			};
		}
	}
}
