using System.Collections.Generic;

/// <summary>
/// A role's states ("stun", "invincible", "endure", RoleStates.FREEZING, ...). Each state is held
/// by blocks, one per source (an effect, an action, a key such as "roleDead"); the state is on
/// while at least one block holds it, so two stuns from two sources end only when both end.
/// </summary>
public class RoleStateManager
{
	public delegate void ShowTextDelegate(string text);

	/// <summary>
	/// Shows a text over the role (set to Combatant.ShowText) when a block asks for it.
	/// </summary>
	public ShowTextDelegate ShowText;

	protected Dictionary<string, List<object>> _states = new Dictionary<string, List<object>>();

	/// <summary>
	/// Adds a block of the state for source; the same source holds a state once. With showText
	/// the state's name is shown over the role when the state turns on.
	/// </summary>
	public void AddStateBlock(string state, object source, bool showText = false)
	{
		List<object> blocks;
		if (!_states.TryGetValue(state, out blocks))
		{
			blocks = new List<object>();
			_states[state] = blocks;
		}
		if (blocks.Contains(source))
			return;
		blocks.Add(source);
		if (showText && blocks.Count == 1 && ShowText != null)
			ShowText(GameTools.ToLanguage(state));
	}

	/// <summary>
	/// Removes the source's block; the state stays on while other blocks hold it.
	/// </summary>
	public void RemoveStateBlock(string state, object source)
	{
		List<object> blocks;
		if (!_states.TryGetValue(state, out blocks))
			return;
		blocks.Remove(source);
		if (blocks.Count == 0)
			_states.Remove(state);
	}

	public bool GetState(string state)
	{
		List<object> blocks;
		return _states.TryGetValue(state, out blocks) && blocks.Count > 0;
	}

	public bool HasState(string state)
	{
		return GetState(state);
	}

	/// <summary>
	/// Drops every state (a dying role keeps none).
	/// </summary>
	public void ResetState()
	{
		_states.Clear();
	}

	public void Destroy()
	{
		_states.Clear();
		ShowText = null;
	}
}
