using UnityEngine;

/// <summary>
/// A short text (a state's name, ...) over a combatant that rises for a moment and is removed.
/// </summary>
public class BattleText : MonoBehaviour
{
	public const float SHOW_TIME = 1f;

	/// <summary>
	/// World units risen per second.
	/// </summary>
	public const float RISE_SPEED = 0.5f;

	/// <summary>
	/// Where the text starts, above the display's origin.
	/// </summary>
	public const float START_HEIGHT = 2f;

	protected float _counter;

	public static BattleText ShowText(string text, GameObject display, int sortingOrder)
	{
		if (display == null)
			return null;
		GameObject go = new GameObject("BattleText");
		go.transform.parent = display.transform;
		go.transform.localPosition = new Vector3(0, START_HEIGHT, 0);
		UIPanel panel = go.AddComponent<UIPanel>();
		panel.sortingOrder = sortingOrder + 1;
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		return go.AddComponent<BattleText>();
	}

	void Update()
	{
		_counter += Time.deltaTime;
		Vector3 pos = transform.localPosition;
		pos.y += RISE_SPEED * Time.deltaTime;
		transform.localPosition = pos;
		if (_counter >= SHOW_TIME)
			Destroy(gameObject);
	}
}
