/*
 * Base for battle scripts: it holds the CommandChannel and registers generic script-callable
 * methods that post named commands to it for sound, time scale, preloading, terminator spawning,
 * UI messages, enemies, variables and screen shake. Subclasses override AddBasicMethods and call
 * the base first, then add their own methods. Destroy posts a restore-normal-speed command before
 * the base cleanup, so a slow-down started through this script is undone when the script ends.
 */
using System; 
using UnityEngine;


namespace BattleScript
{
	public class GameScript:Script{ 
		protected CommandChannel _channel; 
		protected int _slowDuration;
		protected float _timeScale = 1;
		public GameScript(CommandChannel channel){
			_channel = channel;
		}

		public virtual void AddBasicMethods(){ 
			AddMethod("PlaySound",delegate(object[] paramArr) {
				int soundId = Mathf.RoundToInt((float)paramArr[0]);
				// Volume defaults to 0.8, and null is passed in the third slot of the command.
				float volume = paramArr.Length>1?(float)paramArr[1]:0.8f;
				_channel.PostCommand("playSound",soundId,null,volume);
			}); 
			AddMethod("SetSysTimeScale",SlowSysGameSpeed);
			AddMethod("AddPreloadMonsterId",delegate(object[] paramArr) {
				for (int i = 0; i < paramArr.Length; i++)
				{
					object monsterId = paramArr[i];
					_channel.PostCommand(BattleFieldCommandConst.ADD_PRELOAD_COMBATANT_ID,monsterId);
				}
			});  
			// Builds and runs a script that warns at 60, 30 and 10 seconds before monsterTime and
			// then spawns the given monster types. For monsterTime 90 and types 5 and 7 it
			// produces
			// Wait(30);ShowTerminatorWaring(60);Wait(30);ShowTerminatorWaring(30);Wait(20);ShowTerminatorWaring(10);Wait(10);CreateTerminator(5,7);
			// inside the ON_START_FIGHT function.
			AddMethod("DelayTerminator",delegate(object[] paramArr) {
				float monsterTime = (float)paramArr[0];
				string monsterTypes = "" + paramArr[1] ;
				if(paramArr.Length>2)
				{
					for (int i = 2; i < paramArr.Length; i++)
					{
						monsterTypes = monsterTypes +","+paramArr[i];
					}
				}
				string script = Script_EventFuncName.ON_START_FIGHT+"(){";
				float preTime = monsterTime;
				float[] intervalArr = new float[] { 60,30,10 };
				for (int i = 0; i < intervalArr.Length; i++)
				{
					float delay = preTime - intervalArr[i]; 
					script+="Wait("+delay+");ShowTerminatorWaring("+intervalArr[i]+");";
					if(i==intervalArr.Length-1)
						script+="Wait("+intervalArr[i]+");CreateTerminator("+monsterTypes+");";
					preTime = intervalArr[i];
				} 
				script+="}";
				RunScript(script);
			});   
			AddMethod("CreateTerminator",delegate(object[] paramArr) {  
				// Once SceneEditorData.isOver is set, nothing is spawned. Otherwise each id spawns
				// at the active role's position facing dirX 1, and the game is then slowed to a
				// time scale of 0.1 for 60.
				if(SceneEditorData.isOver)
					return;
				Combatant activeRole  = _channel.PostCommand(BattleFieldCommandConst.GET_ACTIVE_ROLE) as Combatant;
				for (int i = 0; i < paramArr.Length; i++)
				{
					int monsterId = Mathf.RoundToInt((float)paramArr[i]); 
					float basePx = activeRole.roleProxy.px;
					float basePy = activeRole.roleProxy.py; 
					int dirX = 1;
					Combatant combatant = _channel.PostCommand("createEnemyToBattleField",monsterId,basePx,basePy,dirX,0f,2,true) as Combatant;
				}
				SlowSysGameSpeed(new object[]{0.1f,60f});
			}); 
			AddMethod("ShowTerminatorWaring",delegate(object[] paramArr) {
				int time = Mathf.RoundToInt((float)paramArr[0]);
				_channel.PostCommand(BattleUICommandConst.SHOW_TERMINATOR_WRARING,time);
			}); 
			AddMethod("ShowText",delegate(object[] paramArr) {
				string str = (string)paramArr[0];
				_channel.PostCommand(BattleUICommandConst.SHOW_BATTLE_MESSAGE,str);
			}); 
			AddMethod("CreateMovieEnemy",delegate(object[] paramArr) {
				int monsterId = Mathf.RoundToInt((float)paramArr[0]);
				float basePx = (float)paramArr[1];
				float basePy = (float)paramArr[2];
				float orientation = (float)Mathf.RoundToInt((float)paramArr[3]);
				// When a callback name is given, the spawned enemy's RoleProxy is stored as a
				// script variable under that name.
				string callBack = paramArr.Length>4?(string)paramArr[4]:null;
				Combatant combatant = _channel.PostCommand("createEnemyToBattleField",monsterId,basePx,basePy,orientation) as Combatant;
				if(callBack!=null)
					AddVariable(callBack,combatant.roleProxy);
			}); 
			AddMethod("SetVars",delegate(object[] paramArr) {
				// Arguments are read as name/value pairs, so an even count is expected.
				for (int i = 0; i < paramArr.Length; i+=2)
				{
					string name = (string)paramArr[i];
					object value = paramArr[i+1];
					AddVariable(name,value);
				}
			}); 

			AddMethod("RemoveVars",delegate(object[] paramArr) {
				for (int i = 0; i < paramArr.Length; i++)
				{
					string name = (string)paramArr[i];
					RemoveVariable(name);
				}
			});
			AddMethod("ScreenShake",delegate(object[] paramArr) {
				Assets.gameSystem.bullet.ScreenShakeData shakeData = new Assets.gameSystem.bullet.ScreenShakeData();
				shakeData.Level = (float)paramArr[0];
				// These are converted to int, so numeric arguments of either type are accepted.
				shakeData.times = Convert.ToInt32(paramArr[1]);
				shakeData.Direction = paramArr.Length>2?Convert.ToInt32(paramArr[2]):2;
				shakeData.frequency = 20; 
				_channel.PostCommand("screenShake",shakeData);
			});
		} 

	 
		/// <summary>
		/// Convert.ToInt32 rounds the duration to the nearest integer with ties to even, so 2.5
		/// becomes 2 and 3.5 becomes 4.
		/// </summary>
		public void SlowSysGameSpeed(object[] paramArr){
			_timeScale = (float)paramArr[0];
			float duration = (float)paramArr[1];  
			_slowDuration = Convert.ToInt32(duration);  
			_channel.PostCommand("slowSystemGameSpeed",_timeScale,_slowDuration);
		}

		/// <summary>
		/// The base Update runs unchanged.
		/// </summary>
		public override void Update (float deltaTime)
		{
			base.Update (deltaTime); 
		}

		public override void Destroy(){  
			_channel.PostCommand("slowSystemGameSpeedToNormal");
			base.Destroy();
		}
	}
}
