/*
 * A plain transform record for a bullet: per-axis position, rotation and scale, plus a texture
 * name. Each is a pass-through property with no bounds, unit conversion or change notification.
 * The scale fields start at 0, not 1, so a default-constructed view has zero scale until it is
 * set.
 */
using UnityEngine;

namespace Assets.gameSystem.bullet.core.view
{
	public class BulletView
	{
		private float _x;
		private float _y;
		private float _z;
		private float _rotationX;
		private float _rotationY;
		private float _rotationZ;
		private float _scaleX;
		private float _scaleY;
		private float _scaleZ;
		public string bulletTextureName;

		public BulletView ()
		{
		}
				
		public float X
		{
			get{
				return _x;
			}
			set{
				_x = value;
			}
		}
		
		public float Y
		{
			get{
				return _y;
			}
			set{
				_y = value;
			}
		}
		
		public float Z
		{
			get{
				return _z;
			}
			set{
				_z = value;
			}
		}

		public float ScaleX
		{
			get{ return _scaleX; }
			set{ _scaleX = value; }
		}
		
		public float ScaleY
		{
			get{ return _scaleY; }
			set{ _scaleY = value; }
		}
		
		public float ScaleZ
		{
			get{ return _scaleZ; }
			set{ _scaleZ = value; }
		}
		
		public float RotationX
		{
			get{ return _rotationX; }
			set{ _rotationX = value; }
		}
		
		public float RotationY
		{
			get{ return _rotationY; }
			set{ _rotationY = value; }
		}
		
		/// <summary>
		/// TrackBullet writes this in degrees, from a heading kept in [0, 360).
		/// </summary>
		public float RotationZ
		{
			get{ return _rotationZ; }
			set{ _rotationZ = value; }
		}

		/// <summary>
		/// Has an empty body and leaves all values in place.
		/// </summary>
		public void Destroy ()
		{
		}
	}
}
