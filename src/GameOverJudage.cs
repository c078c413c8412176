/*
 * Decides when a battle ends and posts the resulting commands on the CommandChannel passed in.
 * Enemy deaths arrive through CheckEnemyDead, while Update, called with the role's x position once
 * isStart is set, checks the reach distance and the countdown from SceneEditorData. A win goes
 * through GameWin, which the static SceneEditorData.isOver flag keeps to one run and which waits
 * for "chatEndNotify" before posting "BattleComplete". Destroy resets the counters and flags.
 */
using UnityEngine;

public class GameOverJudage
{
	private CommandChannel _channel;

	public bool isOver = false;
	public bool isStart = false;
	
	public int enemyNums = 0;

	public int judageType = -2;
	public bool winOnTimeOver = true;

	public GameOverJudage(CommandChannel channel)
	{
		_channel = channel;
	}

	/// <summary>
	/// isBoss == 1 marks a boss death. Example: with enemyNums at 1 and no bosses tracked, one
	/// death takes it to 0, so units go invincible, speed slows, and 0.15 s later
	/// SetSystemGameSpeedToNormal calls GameWin.
	/// </summary>
	public void CheckEnemyDead(int isBoss)
	{
		enemyNums--;
		if(isBoss == 1)
		{
			SceneEditorData.BossNum--;
			if(SceneEditorData.BossNum <= 0)
			{
				_channel.PostCommand("setBossHPBarDisplay", false);
			}
		}
		// A BossNum of -100 turns the boss condition off, so only the enemy count decides.
		if((SceneEditorData.BossNum != -100 && SceneEditorData.BossNum <= 0) || enemyNums <= 0)
		{
			if(!isOver)
			{
				_channel.PostCommand(BattleFieldCommandConst.SET_ALL_UNIT_INVINCIBLE);
				_channel.PostCommand("setRoleControlable", false);
				_channel.PostCommand("slowSystemGameSpeed");
				TimerUtil.SetTimeout(SetSystemGameSpeedToNormal,0.15f);
			}
		}
	}

	private void SetSystemGameSpeedToNormal()
	{
		_channel.PostCommand(BattleFieldCommandConst.SET_ACTIVE_ROLE_DO_ACTION, "idle");
		_channel.PostCommand("slowSystemGameSpeedToNormal");
		GameWin();
	}
	
	public void CheckReachAt(float roleX)
	{
		if(roleX >= SceneEditorData.ReachDis && !isOver)
		{
			GameWin();
		}
	}

	/// <summary>
	/// Update keeps calling this while LiveTime is nonzero, so a negative LiveTime keeps counting
	/// down; the isOver check stops the end from firing twice.
	/// </summary>
	private void CheckLiveTime()
	{
		SceneEditorData.LiveTime -= Time.deltaTime;
		if(SceneEditorData.LiveTime <= 0 && !isOver)
		{
			if(winOnTimeOver)
			{
				GameWin();
			}
			else
			{
				isOver = true;
				GameFailed();
			}
		}
	}

	public void GameWin()
	{
		if(SceneEditorData.isOver)
		{
			return;
		}
		SceneEditorData.isOver = true;
		isOver = true;

		_channel.PostCommand("setAllEnemyDie");
		_channel.PostCommand(BattleFieldCommandConst.STOP_STATISTICS);
		_channel.PostCommand("playSceneSound","WinMusic");
		// chatEndHandler removes this listener, so each win posts "BattleComplete" once.
		_channel.AddDataListener("chatEndNotify",chatEndHandler);
		_channel.Notify("chat_play_notify",TaskChatEvent.win);
	}

	public void GameFailed()
	{
		_channel.PostCommand("ShowGameFailed");
	}

	private object chatEndHandler(params object[] values)
	{
		_channel.RemoveDataListener("chatEndNotify",chatEndHandler);
		_channel.PostCommand("BattleComplete");
		return null;
	}

	public void Update(float roleX)
	{
		if(!isStart)
		{
			return;
		}
		if(SceneEditorData.ReachDis != 0)
		{
			CheckReachAt(roleX);
		}
		if(SceneEditorData.LiveTime != 0)
		{
			CheckLiveTime();
		}
	}

	public void Destroy()
	{
		enemyNums = 0;
		isOver = false;
		isStart = false;
	}
}

public class GameOverTypeConst
{
	public const int ENEMY_ALL_DEAD = 1;
	public const int ENEMY_DEAD = 2;
	public const int REACH_AT = 3;
	public const int LIVE_TIME = 4;
	public const int DEAD = 5;
}
