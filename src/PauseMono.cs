/*
 * Drives the in-battle pause panel, with everything routed through a CommandChannel that must be
 * set before Start. Start finds the child widgets, wires the button clicks, pauses the game, and
 * stores default settings when none exist. It then shows the level's goals, the control scheme and
 * the shake toggle. The control-scheme and shake buttons save values in PlayerPrefs under
 * "opchange" (1 to 3) and "battleshake" (0 or 1) and redraw from those saved values, so the
 * choices persist between sessions. Continue resumes the game and removes the panel, while quit
 * asks for confirmation, then fails the level and removes the panel.
 */
using ConfigElement;
using UnityEngine;

public class PauseMono : BaseMono
{
		/// <summary>
		/// Set by SetChannel, which must run before Start because Start posts commands through it.
		/// </summary>
		private CommandChannel channel;

		private GameObject btn_quite;

		private GameObject btn_goon;

		private GameObject btn_opchange;

		private GameObject btn_opchange2;

		private GameObject btn_opchange3;

		private GameObject BtnLabel;

		private GameObject BtnSelect;

		private GameObject BtnSelect2;

		private GameObject BtnSelect3;

		private GameObject BtnBattleShake;

		private UILabel lbl_task_1;

		private UILabel lbl_task_2;

		private UILabel lbl_task_3;

		private UILabel lbl_task_4;

		private bool opchange;

		private bool joychange;

		private void Start()
		{
				this.btn_quite = this.GetChild(this.self, "btn_quite");
				this.btn_goon = this.GetChild(this.self, "btn_goon");
				this.btn_opchange = this.GetChild(this.self, "btn_opchange1");
				this.btn_opchange2 = this.GetChild(this.self, "btn_opchange2");
				this.btn_opchange3 = this.GetChild(this.self, "btn_opchange3");
				this.BtnLabel = this.GetChild(this.self, "BtnLabel");
				this.BtnSelect = this.GetChild(this.self, "BtnSelect");
				this.BtnSelect2 = this.GetChild(this.self, "BtnSelect2");
				this.BtnSelect3 = this.GetChild(this.self, "BtnSelect3");
				this.BtnBattleShake = this.GetChild(this.self, "btn_shakeclick");
				this.lbl_task_1 = base.GetChildComponent<UILabel>(this.self, "lbl_task_1");
				this.lbl_task_2 = base.GetChildComponent<UILabel>(this.self, "lbl_task_2");
				this.lbl_task_3 = base.GetChildComponent<UILabel>(this.self, "lbl_task_3");
				this.lbl_task_4 = base.GetChildComponent<UILabel>(this.self, "lbl_task_4");
				UIEventListener.Get(this.btn_quite).onClick = new UIEventListener.VoidDelegate(this.OnClickQuite);
				UIEventListener.Get(this.btn_goon).onClick = new UIEventListener.VoidDelegate(this.OnClickGoon);
				UIEventListener.Get(this.btn_opchange).onClick = new UIEventListener.VoidDelegate(this.OnClickChange);
				UIEventListener.Get(this.btn_opchange2).onClick = new UIEventListener.VoidDelegate(this.OnClickChange2);
				UIEventListener.Get(this.btn_opchange3).onClick = new UIEventListener.VoidDelegate(this.OnClickChange3);
				UIEventListener.Get(this.BtnBattleShake).onClick = new UIEventListener.VoidDelegate(this.OnClickShake);
				// Pauses as soon as the panel starts; OnClickGoon posts resumeGame, while the quit
				// path posts FailedImmediately instead.
				this.channel.PostCommand("pauseGame", new object[0]);
				// Defaults to scheme 1 with shake on. This must precede showstatus and showshake,
				// because GetInt returns 0 for a missing key and no scheme branch would match.
				if (!PlayerPrefs.HasKey("opchange"))
				{
						PlayerPrefs.SetInt("opchange", 1);
				}
				if (!PlayerPrefs.HasKey("battleshake"))
				{
						PlayerPrefs.SetInt("battleshake", 1);
				}
				this.ShowTaskTarget();
				this.showstatus();
				this.showshake();
		}

		/// <summary>
		/// Looks up the current level's battle data and splits its scenegoalRequest on ';' into
		/// goal ids. Each of the first four ids is fetched as TEXT_REQUEST data and its descript is
		/// written to a label, while unused labels are hidden through their parent object. Example:
		/// "101;102" shows two goals and hides labels 3 and 4; ids past the fourth are not shown.
		/// </summary>
		private void ShowTaskTarget()
		{
				SceneDropBusinessObject sceneDropBusinessObject = this.channel.PostCommand("getBusiness", new object[]
				{
						"sceneDrop"
				}) as SceneDropBusinessObject;
				BattlesceneData battlesceneData = this.channel.PostCommand("getSystemData", new object[]
				{
						(int)SystemDataType.BATTLE_DATA,
						sceneDropBusinessObject.currentLevelID
				}) as BattlesceneData;
				if (!string.IsNullOrEmpty(battlesceneData.scenegoalRequest))
				{
						string[] array = battlesceneData.scenegoalRequest.Split(new char[]
						{
								';'
						});
						// Split always returns at least one element, so this branch runs whenever
						// the string is non-empty.
						if (array.Length > 0)
						{
								NGUITools.SetActive(this.lbl_task_1.transform.parent.gameObject, true);
								// Each entry must parse as an integer, so the goal string must not
								// hold empty entries such as one after a trailing ';'.
								this.lbl_task_1.text = (this.channel.PostCommand("getSystemData", new object[]
								{
										(int)SystemDataType.TEXT_REQUEST,
										int.Parse(array[0])
								}) as ScenegoalData).descript;
						}
						else
						{
								NGUITools.SetActive(this.lbl_task_1.transform.parent.gameObject, false);
						}
						if (array.Length > 1)
						{
								NGUITools.SetActive(this.lbl_task_2.transform.parent.gameObject, true);
								this.lbl_task_2.text = (this.channel.PostCommand("getSystemData", new object[]
								{
										(int)SystemDataType.TEXT_REQUEST,
										int.Parse(array[1])
								}) as ScenegoalData).descript;
						}
						else
						{
								NGUITools.SetActive(this.lbl_task_2.transform.parent.gameObject, false);
						}
						if (array.Length > 2)
						{
								NGUITools.SetActive(this.lbl_task_3.transform.parent.gameObject, true);
								this.lbl_task_3.text = (this.channel.PostCommand("getSystemData", new object[]
								{
										(int)SystemDataType.TEXT_REQUEST,
										int.Parse(array[2])
								}) as ScenegoalData).descript;
						}
						else
						{
								NGUITools.SetActive(this.lbl_task_3.transform.parent.gameObject, false);
						}
						if (array.Length > 3)
						{
								NGUITools.SetActive(this.lbl_task_4.transform.parent.gameObject, true);
								this.lbl_task_4.text = (this.channel.PostCommand("getSystemData", new object[]
								{
										(int)SystemDataType.TEXT_REQUEST,
										int.Parse(array[3])
								}) as ScenegoalData).descript;
						}
						else
						{
								NGUITools.SetActive(this.lbl_task_4.transform.parent.gameObject, false);
						}
				}
				else
				{
						NGUITools.SetActive(this.lbl_task_1.transform.parent.gameObject, false);
						NGUITools.SetActive(this.lbl_task_2.transform.parent.gameObject, false);
						NGUITools.SetActive(this.lbl_task_3.transform.parent.gameObject, false);
						NGUITools.SetActive(this.lbl_task_4.transform.parent.gameObject, false);
				}
		}

		private void OnClickQuite(GameObject btn)
		{
				SoundManager.PlaySound(4132, null, 1f);
				// The confirm dialog calls OnYesQuite only on confirmation; cancelling leaves the
				// game paused.
				Alert.Show(60021, 3, null, new System.Action(this.OnYesQuite), null, true, "确定", "取消");
		}

		private void OnYesQuite()
		{
				// The level is failed before the panel is removed, and no resumeGame is posted on
				// this path.
				this.channel.PostCommand("FailedImmediately", new object[0]);
				this.channel.PostCommand("moduleRemove", new object[]
				{
						ModuleConst.MODULE_PAUSE
				});
		}

		private void OnClickGoon(GameObject btn)
		{
				SoundManager.PlaySound(4132, null, 1f);
				this.channel.PostCommand("resumeGame", new object[0]);
				this.channel.PostCommand("moduleRemove", new object[]
				{
						ModuleConst.MODULE_PAUSE
				});
		}

		/// <summary>
		/// The buttons map to stored values as btn_opchange1 to 2, btn_opchange2 to 1 and
		/// btn_opchange3 to 3, and showstatus uses the same mapping; the view refreshes only when
		/// the value changes.
		/// </summary>
		private void OnClickChange(GameObject btn)
		{
				SoundManager.PlaySound(4132, null, 1f);
				if (PlayerPrefs.GetInt("opchange") != 2)
				{
						PlayerPrefs.SetInt("opchange", 2);
						this.showstatus();
				}
		}

		private void OnClickChange2(GameObject btn)
		{
				SoundManager.PlaySound(4132, null, 1f);
				if (PlayerPrefs.GetInt("opchange") != 1)
				{
						PlayerPrefs.SetInt("opchange", 1);
						this.showstatus();
				}
		}

		private void OnClickChange3(GameObject btn)
		{
				SoundManager.PlaySound(4132, null, 1f);
				if (PlayerPrefs.GetInt("opchange") != 3)
				{
						PlayerPrefs.SetInt("opchange", 3);
						this.showstatus();
				}
		}

		/// <summary>
		/// Toggles the shake setting: any stored value other than 1 becomes 1, and 1 becomes 0.
		/// Example: stored 0 turns shake on, and stored 1 turns it off.
		/// </summary>
		private void OnClickShake(GameObject btn)
		{
				SoundManager.PlaySound(4132, null, 1f);
				if (PlayerPrefs.GetInt("battleshake") != 1)
				{
						PlayerPrefs.SetInt("battleshake", 1);
						this.showshake();
				}
				else if (PlayerPrefs.GetInt("battleshake") != 0)
				{
						PlayerPrefs.SetInt("battleshake", 0);
						this.showshake();
				}
		}

		/// <summary>
		/// Shows one selection marker per scheme (2 BtnSelect, 1 BtnSelect2, 3 BtnSelect3) and
		/// blanks BtnLabel; any other stored value changes nothing.
		/// </summary>
		private void showstatus()
		{
				if (PlayerPrefs.GetInt("opchange") == 2)
				{
						this.BtnLabel.GetComponent<UILabel>().text = string.Empty;
						this.BtnSelect2.SetActive(false);
						this.BtnSelect3.SetActive(false);
						this.BtnSelect.SetActive(true);
				}
				else if (PlayerPrefs.GetInt("opchange") == 1)
				{
						this.BtnLabel.GetComponent<UILabel>().text = string.Empty;
						this.BtnSelect.SetActive(false);
						this.BtnSelect2.SetActive(true);
						this.BtnSelect3.SetActive(false);
				}
				else if (PlayerPrefs.GetInt("opchange") == 3)
				{
						this.BtnLabel.GetComponent<UILabel>().text = string.Empty;
						this.BtnSelect.SetActive(false);
						this.BtnSelect2.SetActive(false);
						this.BtnSelect3.SetActive(true);
				}
		}

		/// <summary>
		/// Updates the toggle sprite and sends SET_SHAKE_ENABLED, so the battle matches the saved
		/// setting each time the panel opens; values other than 0 or 1 do nothing.
		/// </summary>
		private void showshake()
		{
				if (PlayerPrefs.GetInt("battleshake") == 1)
				{
						this.BtnBattleShake.GetComponent<UISprite>().spriteName = "pause_on";
						this.channel.PostCommand(BattleFieldCommandConst.SET_SHAKE_ENABLED, new object[]
						{
								true
						});
				}
				else if (PlayerPrefs.GetInt("battleshake") == 0)
				{
						this.BtnBattleShake.GetComponent<UISprite>().spriteName = "pause_off";
						this.channel.PostCommand(BattleFieldCommandConst.SET_SHAKE_ENABLED, new object[]
						{
								false
						});
				}
		}

		public void SetChannel(CommandChannel _channel)
		{
				this.channel = _channel;
		}
}
