using UnityEngine;

/// <summary>
/// Tints every renderer under an object from white to a colour over a time: once (None, then the
/// tween removes itself), over and over (Loop) or back and forth (Pingpong) until Clear.
/// </summary>
public class ColorTween : MonoBehaviour
{
	public enum LoopType
	{
		None,
		Loop,
		Pingpong
	}

	protected Color _from = Color.white;

	protected Color _to;

	protected float _time;

	protected LoopType _loopType;

	protected float _counter;

	public static ColorTween ColorTo(GameObject target, Color color, float time, LoopType loopType)
	{
		Clear(target);
		ColorTween tween = target.AddComponent<ColorTween>();
		tween._to = color;
		tween._time = time;
		tween._loopType = loopType;
		return tween;
	}

	/// <summary>
	/// Stops the tweens on the object; the colour stays where it was.
	/// </summary>
	public static void Clear(GameObject target)
	{
		ColorTween[] tweens = target.GetComponents<ColorTween>();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].enabled = false;
			Destroy(tweens[i]);
		}
	}

	/// <summary>
	/// How far along the tween is after counter seconds, 0 to 1: Pingpong goes 0-1-0 over two
	/// periods, Loop starts again at 0, None stays at 1.
	/// </summary>
	public static float Ratio(float counter, float time, LoopType loopType)
	{
		if (time <= 0)
			return 1;
		float periods = counter / time;
		if (loopType == LoopType.None)
			return Mathf.Min(periods, 1);
		float part = periods - Mathf.Floor(periods);
		if (loopType == LoopType.Loop)
			return part;
		return (Mathf.FloorToInt(periods) % 2 == 0) ? part : 1 - part;
	}

	public static Color Lerp(Color from, Color to, float t)
	{
		return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
	}

	void Update()
	{
		_counter += Time.deltaTime;
		Color c = Lerp(_from, _to, Ratio(_counter, _time, _loopType));
		VisitHelper.visitAllCom<Renderer>(gameObject, renderer =>
		{
			renderer.material.color = c;
		});
		if (_loopType == LoopType.None && _counter >= _time)
			Destroy(this);
	}
}
