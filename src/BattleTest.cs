/*
 * Holds a command channel and a combatant lookup for a battle test. The constructor turns on the
 * device gyroscope only when SystemInfo reports one. Init picks a combatant by control id and
 * moves its role proxy to the scene editor's role coordinates. Update and OnGUI have empty bodies,
 * and Destroy drops the held references.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTest
{
	private int _targetControlId = 1002;

	public CommandChannel _channel;
	
	private Dictionary<int, Combatant> _combatantHash;

	private Combatant _combatant;

	private bool _gyroBool;
	private Gyroscope _gyro;
	string key;

	float _vx = 0f;
	float _vy = 0f;

	float _lastX = -1f;
	float _lastY = -1f;

	public BattleTest(CommandChannel channel, Dictionary<int, Combatant> combatantHash)
	{
		_channel = channel;
		_combatantHash = combatantHash;

		_gyroBool = SystemInfo.supportsGyroscope;
		if (_gyroBool)
		{
			_gyro = Input.gyro;
			_gyro.enabled = true;
		}
	}

	public void Init(int targetControlId)
	{
		_targetControlId = targetControlId;
		// The dictionary indexer throws KeyNotFoundException if no combatant has this control id.
		Combatant combatant = _combatantHash[_targetControlId];
		combatant.roleProxy.setPos(SceneEditorData.RoleX, SceneEditorData.RoleY);
		_combatant = combatant;
	}

	public void OnGUI()
	{

	}

	public void Update()
	{
	}

	public void Destroy()
	{
		_gyro = null;
		_combatant = null;
		_combatantHash = null;
		_channel = null;
	}
}
