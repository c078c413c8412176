/*
 * A mutable record of per-bullet physics and timing values: per-axis speeds, gravity, floor
 * height, resistances, force and time values. Each value sits behind a plain get/set property with
 * no validation or clamping. All numbers start at zero except FloorY, which starts at -4. Destroy
 * drops only the bulletData reference and leaves the numeric state as it was.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet.core.data
{
	public class BulletInfoData
	{

		private int _bulletId = 0;
		public BulletData bulletData;
		private float _speed = 0;
		private float _speedX = 0;
		private float _speedY = 0;
		private float _speedZ = 0;
		private float _lastTime = 0;
		private float _harm = 0;
		private float _gravity = 0;
		private float _heat = 0;
		private float _airResist = 0;
		private float _floorResist=0;
		private float _priority = 0;
		private float _heightFromFloor = 0;
		private float _force = 0;
		private bool _isFire = false;
		private float _forceDis = 0;
		private float _oldTime = 0;
		private float _floorY = -4;

		public int BulletId
		{
			get
			{
				return _bulletId;
			}
			set
			{
				_bulletId = value;
			}
		}

		/// <summary>
		/// Speed is stored apart from SpeedX, SpeedY and SpeedZ; setting one updates none of the
		/// others.
		/// </summary>
		public float Speed
		{
			get
			{
				return _speed;
			}
			set
			{
				_speed = value;
			}
		}

		public float SpeedX
		{
			get
			{
				return _speedX;
			}
			set
			{
				_speedX = value;
			}
		}

		public float SpeedY
		{
			get
			{
				return _speedY;
			}
			set
			{
				_speedY = value;
			}
		}

		public float SpeedZ
		{
			get
			{
				return _speedZ;
			}
			set
			{
				_speedZ = value;
			}
		}

		/// <summary>
		/// HeightFromFloor and FloorY are separate values, and nothing here derives one from the
		/// other.
		/// </summary>
		public float HeightFromFloor
		{
			get
			{
				return _heightFromFloor;
			}
			set
			{
				_heightFromFloor = value;
			}
		}

		public float LastTime
		{
			get
			{
				return _lastTime;
			}
			set
			{
				_lastTime = value;
			}
		}

		public float Gravity
		{
			get
			{
				return _gravity;
			}
			set
			{
				_gravity = value;
			}
		}

		public float FloorY {
			get { return _floorY; }
			set { _floorY = value; }
		}

		public float AirResist
		{
			get
			{
				return _airResist;
			}
			set
			{
				_airResist = value;
			}
		}

		public float FloorResist
		{
			get
			{
				return _floorResist;
			}
			set
			{
				_floorResist = value;
			}
		}

		public float Force
		{
			get
			{
				return _force;
			}
			set
			{
				_force = value;
			}
		}

		public float ForceDis
		{
			get
			{
				return _forceDis;
			}
			set
			{
				_forceDis = value;
			}
		}

		public bool IsFire
		{
			get
			{
				return _isFire;
			}
			set
			{
				_isFire = value;
			}
		}

		public float OldTime
		{
			get
			{
				return _oldTime;
			}
			set
			{
				_oldTime = value;
			}
		}

		/// <summary>
		/// Auto-properties with no backing field above; both start at 0.
		/// </summary>
		public int hitTimes { get; set; }
		public float hitInterval { get; set; }

		public BulletInfoData()
		{
		}

		/// <summary>
		/// Afterwards bulletData reads as null, while every property keeps its last value.
		/// </summary>
		public void Destroy()
		{
			bulletData = null;
		}
	}

}
