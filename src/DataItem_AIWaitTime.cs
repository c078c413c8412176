using UnityEngine;

/// <summary>
/// How long an AI step idles: a time drawn between min and max on every read of randomTime.
/// </summary>
public class DataItem_AIWaitTime
{
	public float min;

	public float max;

	public DataItem_AIWaitTime(float min = 0, float max = 0)
	{
		this.min = min;
		this.max = max;
	}

	/// <summary>
	/// A band of 0..0 means no wait, and the groups then add no AIWait step.
	/// </summary>
	public bool IsEnabled
	{
		get { return max > 0; }
	}

	public float randomTime
	{
		get { return Random.Range(min, max); }
	}

	public DataItem_AIWaitTime clone()
	{
		return new DataItem_AIWaitTime(min, max);
	}
}
