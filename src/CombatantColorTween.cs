using UnityEngine;

/// <summary>
/// Tints a combatant (its DisplayBehaviour colour) from its colour at the start to a colour over a
/// time: once (None, then the tween removes itself), over and over (Loop) or back and forth
/// (Pingpong) until Clear.
/// </summary>
public class CombatantColorTween : MonoBehaviour
{
	public enum LoopType
	{
		None,
		Loop,
		Pingpong
	}

	protected Combatant _combatant;

	protected Color _from;

	protected Color _to;

	protected float _time;

	protected LoopType _loopType;

	protected float _counter;

	public static CombatantColorTween ColorTo(Combatant combatant, Color color, float time, LoopType loopType)
	{
		Clear(combatant);
		DisplayBehaviour display = combatant.displayBehaviour;
		CombatantColorTween tween = combatant.GetDisplay().AddComponent<CombatantColorTween>();
		tween._combatant = combatant;
		tween._from = new Color(display.red, display.green, display.blue, display.alpha);
		tween._to = color;
		tween._time = time;
		tween._loopType = loopType;
		return tween;
	}

	/// <summary>
	/// Stops the tweens on the combatant; the colour stays where it was.
	/// </summary>
	public static void Clear(Combatant combatant)
	{
		GameObject display = combatant.GetDisplay();
		if (display == null)
			return;
		CombatantColorTween[] tweens = display.GetComponents<CombatantColorTween>();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].enabled = false;
			Destroy(tweens[i]);
		}
	}

	void Update()
	{
		if (_combatant == null || _combatant.displayBehaviour == null)
		{
			Destroy(this);
			return;
		}
		_counter += Time.deltaTime;
		Color c = ColorTween.Lerp(_from, _to, ColorTween.Ratio(_counter, _time, (ColorTween.LoopType)(int)_loopType));
		DisplayBehaviour display = _combatant.displayBehaviour;
		display.red = c.r;
		display.green = c.g;
		display.blue = c.b;
		display.alpha = c.a;
		if (_loopType == LoopType.None && _counter >= _time)
			Destroy(this);
	}
}
