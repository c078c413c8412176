/*
 * Each frame, moves this object onto the manager's active combatant display; SetManager must run
 * before Update.
 */
using UnityEngine;

public class BGMSource : MonoBehaviour {
	private SpriteManager _manager;

	public BGMSource() {

	}

	public void SetManager(SpriteManager manager) {
		_manager = manager;
	}

	public void Update() {
		if (_manager.ActiveCombant  != null) {
			transform.position = _manager.ActiveCombant.GetDisplay().transform.position;
		}
	}
}
