/*
 * Screen shake parameters that are parsed from a string array and copied through Clone.
 */
using System;

namespace Assets.gameSystem.bullet
{
	public class ScreenShakeData
	{
		public float Level;
		public int times;
		public float damping;
		public int Direction;
		public float frequency;

		public ScreenShakeData()
		{
		}

		/// <summary>
		/// Only the first entry is required, and an empty array throws on the first read. Missing
		/// entries default to times 1, Direction 2 and frequency 20, so ["0.3"] yields Level 0.3,
		/// 1, 2 and 20. Floats parse with the invariant culture, while the ints use the current
		/// culture. damping is not set here.
		/// </summary>
		public void Init(string[] arrScreenShake){
			Level = System.Convert.ToSingle(arrScreenShake[0], System.Globalization.CultureInfo.InvariantCulture);
			times = arrScreenShake.Length>1 ? System.Convert.ToInt32(arrScreenShake[1]) : 1;
			Direction = arrScreenShake.Length>2 ? System.Convert.ToInt32(arrScreenShake[2]) : 2;
			frequency = arrScreenShake.Length>3 ? System.Convert.ToSingle(arrScreenShake[3], System.Globalization.CultureInfo.InvariantCulture) : 20;
		}

		public ScreenShakeData Clone()
		{
			return new ScreenShakeData{
				Level = Level,
				times = times,
				damping = damping,
				Direction = Direction,
				frequency = frequency
			};
		}
	}
}
