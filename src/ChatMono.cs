/*
 * Plays scripted task dialogue in three modes: a full-screen portrait view, a timed small box, and
 * a click-driven small box used in battle. Notifications on the command channel reach UpdateTask,
 * which picks a dialogue group either from the notification itself or from the main task's event
 * data. GetDialogues loads and sorts that group, and ShowDialogue, ShowSmallDialogue or
 * ShowSmallDialogueClick each present one line per call. Typewriter finish callbacks and mask
 * clicks move through dramaIndex. When a group runs out, ChatEnd1 sends the task accept or award
 * request, while ChatEnd2 closes the module and opens any pending guide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class ChatMono : BaseMono
{
    /// <summary>
    /// Command bus for data lookups, UI commands and notifications. It is assigned through
    /// SetChannel and used from Start onward, so it has to be set before Start runs.
    /// </summary>
    CommandChannel channel;
    //对话数据
	List<DramaData> dramas = new List<DramaData>();
    //最后的场景类型,1.进入游戏过桥, 2.进入转场, 3.其他
    int lastSence = 3;
    //是否可以发送guide
    bool sendGuide = true;
    List<int> dramaIDs = new List<int>();
    /// <summary>
    /// Keys of the form taskID#dramaGroup for received and end dramas that have already started, so
    /// each such drama plays at most once for the life of this component.
    /// </summary>
    List<string> playedIDs = new List<string>();
	List<int> guideIDS = new List<int>();
    
	/// <summary>
	/// dramaIndex is the position of the next line to show in dramas and is incremented right after
	/// a line is displayed. callIndex counts typewriter finish callbacks and is kept equal to
	/// dramaIndex, which tells a fresh finish apart from a repeated one.
	/// </summary>
	int dramaIndex,
        callIndex;
	/// <summary>
	/// Set by ShowEnd once the current line has finished typing; a mask click advances only when it
	/// is true, and otherwise completes the typing.
	/// </summary>
	bool
        isNext;
    //大图
    GameObject chatBig;
    UITexture bg;
    //方框的名字
    UILabel lbl_name;
    //对话
    UILabel lbl_dialogue;
    GameObject btn_skip;
	UITexture ch1image;
	UITexture ch2image;
	UITexture ch3image;
	UITexture ch4image;
    UITexture ch1face;
    UITexture ch2face;
    UITexture ch3face;
    UITexture ch4face;
    GameObject mask, smallchatmask;
    //计数器
    TypewriterEffect writeEff, writeEff2;
    //头像和方框
    GameObject chatSmall;
    UITexture img_head;
    //文字
    UILabel lbl_dialogue2;
    //名字
    UILabel lbl_name2;
    //task数据
    TaskBusinessObject taskBusiness;
	SceneDropBusinessObject sceneDropBusiness;
    ProtoUserTask currentTask;
    
	/// <summary>
	/// Guide to open when the current dialogue ends. ChatEnd2 opens it and resets it to 0, and a
	/// positive value at the start of a scene-driven notification skips dialogue and opens the
	/// guide at once.
	/// </summary>
	int guideID;
    /// <summary>
    /// Handed on through setPositionINbatt when the guide opens, then cleared.
    /// </summary>
    object GUIdePOsition; //指引指向
    /// <summary>
    /// True when dialogue was started by the accept, received, end or touch path, which drives the
    /// Live2D model liveID. The scene-driven path clears it, and Big dialogues then remove all
    /// Live2D models.
    /// </summary>
    bool isShow2D;
    int liveID;
    bool isFinishDia;
    /// <summary>
    /// Set while a guide is running. The scene-driven branch of UpdateTask returns without playing
    /// anything while it is true, and GuideEnd clears it when the whole guide ends.
    /// </summary>
    bool isGuiding;


    /// <summary>
    /// 初始化界面的预设
    /// </summary>
    void Start()
    {
        // Requires channel from SetChannel, because the business-object lookups and listener
        // registrations below go through it.
        bg = GetChildComponent<UITexture>(self, "bg");
        btn_skip = GetChild(self, "btn_skip");
        chatBig = GetChild(self, "chatBig");
        chatSmall = GetChild(self, "chatSmall");
        mask = GetChild(self, "mask");
        smallchatmask = GetChild(self, "smallchatmask");
        lbl_name = GetChildComponent<UILabel>(self, "lbl_name");
        lbl_dialogue = GetChildComponent<UILabel>(self, "lbl_dialogue");
        ch1image = GetChildComponent<UITexture>(self, "ch1image");
        ch2image = GetChildComponent<UITexture>(self, "ch2image");
        ch3image = GetChildComponent<UITexture>(self, "ch3image");
        ch4image = GetChildComponent<UITexture>(self, "ch4image");
        ch1face = GetChildComponent<UITexture>(self, "ch1face");
        ch2face = GetChildComponent<UITexture>(self, "ch2face");
        ch3face = GetChildComponent<UITexture>(self, "ch3face");
        ch4face = GetChildComponent<UITexture>(self, "ch4face");
        //头像
        img_head = GetChildComponent<UITexture>(self, "img_head");
        //文字
        lbl_dialogue2 = GetChildComponent<UILabel>(self, "lbl_dialogue2");
        //名字
        lbl_name2 = GetChildComponent<UILabel>(self, "lbl_name2");
		UIEventListener.Get(mask).onClick = OnClickMask;
		UIEventListener.Get(smallchatmask).onClick = OnClickSmallChatMask;
		UIEventListener.Get(btn_skip).onClick = OnClickSkip;
        //task的BO
        taskBusiness = channel.PostCommand("getBusiness", "task") as TaskBusinessObject;
		//战斗场景BO
		sceneDropBusiness = channel.PostCommand("getBusiness", "sceneDrop") as SceneDropBusinessObject;
		channel.AddDataListener("chat_play_notify", UpdateTask);
		channel.AddDataListener("guideEnd", GuideEnd);
    }

	/// <summary>
	/// True when the task ends on a battle whose level matches the one now loaded. The first
	/// comma-separated field of endData, e.g. 1203 from "1203,5", is compared with
	/// sceneDropBusiness.currentLevelID.
	/// </summary>
	bool IsMainTaskBattle(EventData _taskData)
	{
		if(_taskData.endType == (int)ConditionType.battle && int.Parse(_taskData.endData.Split(',')[0]) == sceneDropBusiness.currentLevelID)
		{
			return true;
		}
		return false;
	}
    /// <summary>
    /// 收到通知开始播放对话
    /// </summary>
    /// <returns></returns>
    object UpdateTask(object[] _values)
    {
		// _values[0] is the event kind. With more than one value (and not ing), _values[1] names a
		// drama group or task and _values[2] a Live2D id; otherwise the main task decides what
		// plays.
		TaskChatEvent eventtype = (TaskChatEvent)(int)_values[0];
        if (_values.Length > 1 && eventtype != TaskChatEvent.ing)
        {
            isShow2D = true;
            liveID = (int)_values[2];
            // Touching the girl plays a dialogue group with no task, so ChatEnd1 falls straight
            // through to ChatEnd2.
            if (eventtype == TaskChatEvent.touchGirl)
            {
                currentTask = null;
                GetDialogues((int)_values[1]);
            }
            else
            {
                // 这个是主线任务接取
                currentTask = taskBusiness.GetTaskByID((int)_values[1]);
                // Loads the task's event record. Accept also queues the accept guide, so ChatEnd2
                // opens it after the dialogue.
                EventData data = (EventData)channel.PostCommand("getSystemData", 21, (int)_values[1]);
                switch (eventtype)
                {
                    case TaskChatEvent.accept:
                        guideID = data.acceptGuide;
                        GetDialogues(data.acceptDrama);
                        break;
                    case TaskChatEvent.received:
                        GetDialogues(data.receivedDrama);
                        break;
                    case TaskChatEvent.end:
                        GetDialogues(data.endDrama);
                        break;
                }
            }
        }
        else
        {
            //如果正在引导中,那么等待引导结束在进行对话
            if (isGuiding)
            {
                return null;
            }
            isShow2D = false;

            // bridge and chapter record where the player came from, and update keeps the previous
            // value so a refresh after a guide still sees the last scene. The Referable branch
            // below reads this to decide whether an end drama may play.
            if (eventtype == TaskChatEvent.bridge)
            {
                lastSence = (int) Dlie2DType.entergame;
            }
            else if (eventtype == TaskChatEvent.chapter)
            {
                lastSence = (int)Dlie2DType.changeScene;
            }
            else if(eventtype != TaskChatEvent.update)
            {
                lastSence = (int)Dlie2DType.other;
            }

            // 这个 if else 段是主线任务部分
            currentTask = taskBusiness.GetMainTask();
            // A guide left pending from an earlier dialogue is opened right away instead of
            // starting new dialogue.
            if(guideID > 0)
            {
                ChatEnd2();
            }
            else if (currentTask != null)
            {
                if (currentTask.status == ProtoTaskStatus.Received)
                {
                    EventData data = channel.PostCommand("getSystemData", 21, currentTask.taskID) as EventData;
                    switch (eventtype)
                    {
						// Scene, boss and win dramas only play when the main task's battle is the
						// level now loaded; anywhere else the chat just closes.
						case TaskChatEvent.scene:
							if(IsMainTaskBattle(data))
							{
								GetDialogues(data.sceneDrama);
							}
							else
							{
								ChatEnd2();
							}
                            break;
                        case TaskChatEvent.boss:
							if(IsMainTaskBattle(data))
							{
								GetDialogues(data.bossDrama);
							}
							else
							{	
								ChatEnd2();
							}
                            break;
						case TaskChatEvent.win:
							if(IsMainTaskBattle(data))
							{
								GetDialogues(data.winDrama);						
							}
							else
							{								
								ChatEnd2();
							}
							break;
                        // In battle the notification carries the dialogue group in _values[1], the
                        // guide id in _values[2] and an optional guide position in _values[3].
                        case TaskChatEvent.ing:
							if(IsMainTaskBattle(data))
							{
								GetBattleGuide((int)_values[1], (int)_values[2], _values[3]);
							}
							else
							{
								ChatEnd2();
							}
                            break;
                        case TaskChatEvent.chapter:
                            guideID = data.chapterGuide;
                            GetDialogues(data.chapterDrama);
                            break;
                        case TaskChatEvent.bridge:
							// Received dramas are keyed by task id and group in playedIDs, so
							// re-entering the game shows a received drama only the first time.
							string tempKey1 = string.Concat(data.id, "#", data.receivedDrama);
							if (!playedIDs.Contains(tempKey1))
                            {
								guideID = data.receivedGuide;
								playedIDs.Add(tempKey1);
								GetDialogues(data.receivedDrama);
							}
							else
							{
								ChatEnd2();
							}
                            break;
                    }
                }
                else if (currentTask.status == ProtoTaskStatus.UnReceived)
                {
                    EventData data = channel.PostCommand("getSystemData", 21, currentTask.taskID) as EventData;

                    // accetpPlace limits where the accept dialogue starts: 1 only in the home
                    // module, 2 only in the strike module, 0 anywhere. In any other case nothing
                    // plays.
                    if ((data.accetpPlace == 1 && GameState.currentScene == ModuleConst.MODULE_HOME) || (data.accetpPlace == 2 && GameState.currentScene == ModuleConst.MODULE_STRIKE) || data.accetpPlace == 0)
                    {
                        guideID = data.acceptGuide;
						// Marks the received drama as played, so the bridge case will not show it
						// after this task is accepted.
						playedIDs.Add((string.Concat(data.id, "#", data.receivedDrama)));
                        GetDialogues(data.acceptDrama);
                    }
                    else
                    {
                        ChatEnd2();
                    }
                }
                else if(currentTask.status == ProtoTaskStatus.Referable)
                {
                    // End dramas are only offered right after entering the game or changing scene,
                    // not on other events.
                    if (lastSence == (int)Dlie2DType.entergame || lastSence == (int)Dlie2DType.changeScene)
                    {
                        EventData data = channel.PostCommand("getSystemData", 21, currentTask.taskID) as EventData;
						// On entering the game, a battle-ending task that has an end guide skips
						// the end drama and goes straight to ChatEnd2.
						if(data.endType == (int)ConditionType.battle && data.endGuide > 0 && lastSence == (int)Dlie2DType.entergame)
						{
							ChatEnd2();
						}
						else
						{
	                        string tempKey = (string.Concat(data.id, "#", data.endDrama));
                            if (!playedIDs.Contains(tempKey))
                            {
                                playedIDs.Add((string.Concat(data.id, "#", data.endDrama)));
                                guideID = data.endGuide;
                                GetDialogues(data.endDrama);
                            }
                            else
                            {
                                ChatEnd2();
                            }
						}       
                    }
                    else
                    {
                        ChatEnd2();
                    }
                }
                else
                {
                    ChatEnd2();
                }
            }
            else
            {
                ChatEnd2();
            }
        }
        return null;
    }
    
	/// <summary>
	/// 引导结束的通知
	/// </summary>
	/// <returns>The end.</returns>
	/// <param name="values">Values.</param>
	object GuideEnd(object[] values)
	{
		// values[0] is the guide id and values[1] tells whether the whole guide sequence has
		// ended.
		currentTask = taskBusiness.GetMainTask();
		if (currentTask != null && currentTask.status == ProtoTaskStatus.Received)
		{
			EventData data = channel.PostCommand("getSystemData", 21, currentTask.taskID) as EventData;
			// If the received main task ends on exactly this guide (endData parsed as the guide
			// id), its completion is reported to the server.
			if (data.endType == (int)ConditionType.guide && int.Parse(data.endData) == (int)values[0])
			{
				channel.Net.HTTP_DONE_GUIDE((int)values[0]);
			}
		}
		// Only the final step clears isGuiding; an intermediate step keeps it set, so scene-driven
		// dialogue stays blocked.
		if((bool)values[1])
		{
			isGuiding = false;
			string stageType = (string)channel.PostCommand("getStageType");
			// In the hall, a fresh update notification reruns UpdateTask with a single value, so
			// dialogue held back during the guide now gets its chance to play.
			if (stageType == "hall")
			{
				//整个引导结束的时候,通知判断是否需要播放剧情
				channel.Notify("chat_play_notify", TaskChatEvent.update);
			}
		}
		else
		{
			isGuiding = true;
		}
		return null;
	}
    /// <summary>
    /// 获取对话组
    /// </summary>
    /// <param name="groupID"></param>
    void GetDialogues(int groupID)
    {
        // Group 0 means no dialogue. ChatEnd1(0) still runs the task accept or award, and the
        // award is sent after a 0.2 s delay.
        if (groupID == 0)
        {
            ChatEnd1(0);
            return;
        }
        // 这个是走查找对话内容
        Dictionary<int, DramaData> dramaData = channel.PostCommand("getSystemDataList", 15) as Dictionary<int, DramaData>;
        // Collects every line whose groupID matches. type and battleScript come from whichever
        // matching entry is enumerated last, so lines of one group with differing values resolve
        // to the last one seen.
        dramas.Clear();
        int type = 1;
        string battleScript = string.Empty;
        foreach (DramaData item in dramaData.Values)
        {
            if (item.groupID == groupID)
            {
                type = item.type;
                battleScript = item.battleScript;
                dramas.Add(item);
            }
        }
        // Lines play in ascending id order, and both counters restart for the new group.
        dramas.Sort(SortDrama);
        dramaIndex = 0;
        callIndex = 0;

		// A non-empty battleScript starts a battle script alongside the dialogue.
		if(battleScript != string.Empty)
		{
			//播放战斗剧本
			channel.PostCommand(BattleFieldCommandConst.RUN_BATTLE_SCRIPT, battleScript);
		}

        // Battle dialogue freezes monsters and player control and turns on the click mask. Control
        // is given back when ShowSmallDialogueClick runs out of lines.
        if (type == (int) ChatType.Battle)
        {
            channel.PostCommand("pauseMonsterAI", true);
            channel.PostCommand("setRoleControlable", false);
            smallchatmask.SetActive(true);
        }
        if (type == (int)ChatType.Big)
        {
            // Scene-driven big dialogue clears all Live2D models; the notification-driven path
            // keeps them so their expressions can follow the lines.
            if (!isShow2D)
            {
                channel.PostCommand("removeAllLive2D");
            }
            
            NGUITools.SetActive(chatBig, true);
            NGUITools.SetActive(chatSmall, false);
            ChatModule.isChatDis = true;
            ShowDialogue();
        }
        else if (type == (int)ChatType.Battle)
        {
            //战斗回合中,小型人物对话,鼠标点击进行下一步
            NGUITools.SetActive(chatSmall, true);
            NGUITools.SetActive(chatBig, false);
            ShowSmallDialogueClick();
        }
        else
        {
            // Any other type uses the timed small box, which advances through ShowSmallEnd without
            // clicks.
            NGUITools.SetActive(chatSmall, true);
            NGUITools.SetActive(chatBig, false);
            ShowSmallDialogue();
        }
    }

    /// <summary>
    /// 通知的执行引导.引导的结果某些剧情必须有引导提示.有些不需要
    /// </summary>
    private void GetBattleGuide(int dialogue,int guideid, object guideposition=null)
    {
        // Stores the guide and optional position for ChatEnd2 to open once this dialogue group
        // ends.
        isFinishDia = false;
        guideID = guideid;
        GUIdePOsition = guideposition;
        GetDialogues(dialogue);
    }
    
    /// <summary>
    /// 播放大型框框对话
    /// </summary>
    void ShowDialogue()
    {
        // Each call shows the line at dramaIndex. When none is left, the big panel closes, all
        // portrait textures are cleared and ChatEnd1 settles the task.
        if (dramaIndex < dramas.Count)
        {
            DramaData data = dramas[dramaIndex];
	        // The background is taken only from the first line of a group and stays for the rest.
	        if (dramaIndex == 0)
            {
                if (data.background != null && !data.background.Equals(string.Empty))
                {
                    NGUITools.SetActive(bg.gameObject, true);
                    channel.PostCommand("setUITexture", bg, data.background, 1, true);
                }
                else
                {
                    NGUITools.SetActive(bg.gameObject, false);
                }
            }
			// Slots 1 to 4 each show the portrait from the expression record named by ch1 to ch4,
			// or are hidden when that field is 0 or less.
			if (data.ch1 > 0)
			{
				ExpressionData expData = channel.PostCommand("getSystemData", 24, data.ch1) as ExpressionData;
                channel.PostCommand("setUITexture", ch1image, expData.baseFrame, 1);
				// With a face prefix, the face texture name is the prefix followed by the line's
				// act. The base image is hidden when the face has no texture yet or the image's
				// current texture name differs from the new base frame.
				if (!string.IsNullOrEmpty(expData.facePrefix))
				{
                    if (ch1face.mainTexture == null || (ch1image.mainTexture != null && ch1image.mainTexture.name != expData.baseFrame))
                    {
                        NGUITools.SetActive(ch1image.gameObject, false);
                    }
					ch1face.transform.localPosition = new Vector3(expData.faceX, expData.faceY, 0);
                    channel.PostCommand("setUITexture", ch1face, expData.facePrefix + data.ch1act, 1);
				}
				else
				{
					// Without a face prefix only the base frame is shown.
					NGUITools.SetActive(ch1face.gameObject, false);
					NGUITools.SetActive(ch1image.gameObject, true);
				}
			}
			else
			{
				NGUITools.SetActive(ch1image.gameObject, false);
				NGUITools.SetActive(ch1face.gameObject, false);
			}

			if (data.ch2 > 0)
			{
				ExpressionData expData = channel.PostCommand("getSystemData", 24, data.ch2) as ExpressionData;
                channel.PostCommand("setUITexture", ch2image, expData.baseFrame, 1);
				if (!string.IsNullOrEmpty(expData.facePrefix))
				{
                    if (ch2face.mainTexture == null || (ch2image.mainTexture != null && ch2image.mainTexture.name != expData.baseFrame))
                    {
                        NGUITools.SetActive(ch2image.gameObject, false);
                    }
					ch2face.transform.localPosition = new Vector3(expData.faceX, expData.faceY, 0);
                    channel.PostCommand("setUITexture", ch2face, expData.facePrefix + data.ch2act, 1);
				}
				else
				{
					NGUITools.SetActive(ch2face.gameObject, false);
					NGUITools.SetActive(ch2image.gameObject, true);
				}
			}
			else
			{
				NGUITools.SetActive(ch2image.gameObject, false);
				NGUITools.SetActive(ch2face.gameObject, false);
			}

			if (data.ch3 > 0)
			{
				ExpressionData expData = channel.PostCommand("getSystemData", 24, data.ch3) as ExpressionData;
                channel.PostCommand("setUITexture", ch3image, expData.baseFrame, 1);
				if (!string.IsNullOrEmpty(expData.facePrefix))
				{
                    if (ch3face.mainTexture == null || (ch3image.mainTexture != null && ch3image.mainTexture.name != expData.baseFrame))
                    {
                        NGUITools.SetActive(ch3image.gameObject, false);
                    }
					// Slots 3 and 4 negate faceX, mirroring the face offset horizontally compared
					// with slots 1 and 2.
					ch3face.transform.localPosition = new Vector3(expData.faceX * -1, expData.faceY, 0);
                    channel.PostCommand("setUITexture", ch3face, expData.facePrefix + data.ch3act, 1);
				}
				else
				{
					NGUITools.SetActive(ch3face.gameObject, false);
					NGUITools.SetActive(ch3image.gameObject, true);
				}
			}
			else
			{
				NGUITools.SetActive(ch3image.gameObject, false);
				NGUITools.SetActive(ch3face.gameObject, false);
			}

			if (data.ch4 > 0)
			{
				ExpressionData expData = channel.PostCommand("getSystemData", 24, data.ch4) as ExpressionData;
                channel.PostCommand("setUITexture", ch4image, expData.baseFrame, 1);
				if (!string.IsNullOrEmpty(expData.facePrefix))
				{
                    if (ch4face.mainTexture == null || (ch4image.mainTexture != null && ch4image.mainTexture.name != expData.baseFrame))
                    {
                        NGUITools.SetActive(ch4image.gameObject, false);
                    }
					ch4face.transform.localPosition = new Vector3(expData.faceX * -1, expData.faceY, 0);
                    channel.PostCommand("setUITexture", ch4face, expData.facePrefix + data.ch4act, 1);
				}
				else
				{
					NGUITools.SetActive(ch4face.gameObject, false);
					NGUITools.SetActive(ch4image.gameObject, true);
				}
			}
			else
			{
				NGUITools.SetActive(ch4image.gameObject, false);
				NGUITools.SetActive(ch4face.gameObject, false);
			}
			// Notification-driven dialogue also switches the Live2D model's expression when the
			// line names one.
			if (isShow2D && !string.IsNullOrEmpty(data.live2Dact))
			{
				channel.PostCommand("setLive2DExpression", liveID, data.live2Dact);
			}

            lbl_name.text = data.name;
            lbl_dialogue.text = data.dialogue;

            // The typewriter is created once per label with ShowEnd as its finish callback; later
            // lines only restart it.
            writeEff = lbl_dialogue.gameObject.GetComponent<TypewriterEffect>();
            if (writeEff == null)
            {
                writeEff = lbl_dialogue.gameObject.AddComponent<TypewriterEffect>();
                writeEff.keepFullDimensions = true;
                writeEff.onFinished.Add(new EventDelegate(ShowEnd));
            }
            else
            {
                writeEff.ResetToBeginning();
            }
            // Advancing now waits for the new line's finish callback, and dramaIndex points at the
            // following line.
            isNext = false;
            dramaIndex++;
        }
        else
        {
            ChatModule.isChatDis = false;
            NGUITools.SetActive(chatBig, false);
            ch1image.mainTexture = null;
            ch1face.mainTexture = null;
            ch2image.mainTexture = null;
            ch2face.mainTexture = null;
            ch3image.mainTexture = null;
            ch3face.mainTexture = null;
            ch4image.mainTexture = null;
            ch4face.mainTexture = null;

            ChatEnd1();
        }
    }
    /// <summary>
    /// 播放小型框框对话
    /// </summary>
    void ShowSmallDialogue()
    {
        // The timed box needs no clicks, so the click mask is turned off.
        smallchatmask.SetActive(false);
        if (dramaIndex < dramas.Count)
        {
            DramaData data = dramas[dramaIndex];

            // The head picture always comes from the line's ch1 expression.
            ExpressionData expData = channel.PostCommand("getSystemData", 24, data.ch1) as ExpressionData;
            channel.PostCommand("setUITexture", img_head, expData.baseFrame, 1, true);
            lbl_name2.text = data.name;
            lbl_dialogue2.text = data.dialogue;

            writeEff2 = lbl_dialogue2.gameObject.GetComponent<TypewriterEffect>();
            if (writeEff2 == null)
            {
                writeEff2 = lbl_dialogue2.gameObject.AddComponent<TypewriterEffect>();
                writeEff2.keepFullDimensions = true;
                // ShowSmallEnd schedules the next line after each finish.
                writeEff2.onFinished.Add(new EventDelegate(ShowSmallEnd));
            }
            else
            {
                writeEff2.ResetToBeginning();
            }

            dramaIndex++;
        }
        else
        {
            NGUITools.SetActive(chatSmall, false);
            // ShowSmallDialogue and ShowSmallDialogueClick register different finish callbacks.
            // Removing the typewriter lets the next small dialogue that finds none add a new one
            // with the callback for its own mode.
            if (writeEff2 != null)
            {
                GameObject.Destroy(writeEff2);
            }
            ChatEnd2();
        }
    }


    /// <summary>
    /// 战斗中播放小框框对话
    /// 每次点击执行
    /// </summary>
    void ShowSmallDialogueClick()
    {
        // Shows one line per call, driven by clicks on smallchatmask rather than by a timer.
        if (dramaIndex < dramas.Count)
        {
            DramaData data = dramas[dramaIndex];

            ExpressionData expData = channel.PostCommand("getSystemData", 24, data.ch1) as ExpressionData;
            channel.PostCommand("setUITexture", img_head, expData.baseFrame, 1, true);
            lbl_name2.text = data.name;
            lbl_dialogue2.text = data.dialogue;

            writeEff2 = lbl_dialogue2.gameObject.GetComponent<TypewriterEffect>();
            if (writeEff2 == null)
            {
                writeEff2 = lbl_dialogue2.gameObject.AddComponent<TypewriterEffect>();
                writeEff2.keepFullDimensions = true;
                // ShowEnd only sets isNext, so the next click on smallchatmask is what advances.
                writeEff2.onFinished.Add(new EventDelegate(ShowEnd));
            }
            else
            {
                writeEff2.ResetToBeginning();
            }

            dramaIndex++;
        }
        else
        {
            // Battle dialogue ends by giving control back to the player before ChatEnd2.
            channel.PostCommand("setRoleControlable", true);
            NGUITools.SetActive(chatSmall, false);
            if (writeEff2 != null)
            {
                GameObject.Destroy(writeEff2);
            }
            ChatEnd2();
        }

    }
    
    /// <summary>
    /// 显示完毕，显示下一句。
    /// </summary>
    void ShowSmallEnd()
    {
        // Same counter check as ShowEnd, but the next line is scheduled one second later instead
        // of waiting for a click.
        callIndex++;
        if (callIndex == dramaIndex)
        {
            Invoke("ShowSmallDialogue", 1);
        }
        else
        {
            callIndex--;
        }
    }

    /// <summary>
    /// 点击蒙板
    /// </summary>
    /// <param name="btn"></param>
    void OnClickMask(GameObject btn)
    {
        // A click while the line is still typing completes it. Once ShowEnd has set isNext, a
        // click shows the next line or closes the chat.
        if (isNext)
        {
            isNext = false;
            ShowDialogue();
        }
        else
        {
            writeEff.Finish();
        }
    }

    void OnClickSmallChatMask(GameObject _btn)
    {
        if (isNext)
        {
            isNext = false;
            ShowSmallDialogueClick();
        }
        else
        {
            writeEff2.Finish();
        }
    }
    void ShowEnd()
    {
        callIndex++;
        if (callIndex == dramaIndex)
        {
            isNext = true;
        }
        else
        {
            callIndex--;
        }
    }

    /// <summary>
    /// Orders lines by ascending drama id.
    /// </summary>
    int SortDrama(DramaData data1, DramaData data2)
    {
        return data1.id.CompareTo(data2.id);
    }
    /// <summary>
    /// Must be called before Start, which uses the channel right away.
    /// </summary>
    public void SetChannel(CommandChannel _channel)
    {
		this.channel = _channel;
    }

    /// <summary>
    /// Unregisters the two listeners added in Start.
    /// </summary>
    void OnDestroy()
    {
        channel.RemoveDataListener("chat_play_notify", UpdateTask);
        channel.RemoveDataListener("guideEnd", GuideEnd);
    }

    /// <summary>
    /// Requests the reward of currentTask from the server.
    /// </summary>
    void SendTaskAward()
    {
        Debug.LogWarning("SEND complete:####" + currentTask.taskID);
        channel.Net.HTTP_GET_TASKAWARD(currentTask.taskID);
    }

    /// <summary>
    /// Settles the task after dialogue: an unreceived task is accepted, a referable one has its
    /// award requested, and anything else, including no task, goes to ChatEnd2. delaySend 1 sends
    /// the award at once, and any other value sends it after 0.2 s.
    /// </summary>
    void ChatEnd1(int delaySend = 1)
    {
        if (currentTask == null)
        {
            ChatEnd2();
            return;
        }
        if (currentTask.status == ProtoTaskStatus.UnReceived)
        {
            Debug.LogWarning("SEND Receive:####" + currentTask.taskID);
            channel.Net.HTTP_TASK_ACCEPT(currentTask.taskID);
        }
        else if (currentTask.status == ProtoTaskStatus.Referable)
        {
            if (delaySend == 1)
            {
                SendTaskAward();
            }
            else
            {
                Invoke("SendTaskAward", 0.2f);
            }
        }
        else
        {
            ChatEnd2();
        }
    }

    /// <summary>
    /// Notifies the chat end and the module close, and returns the Live2D model to random idle with
    /// the normal expression. It then opens a pending guide once, marking guidance active and
    /// clearing lastIsWin.
    /// </summary>
    void ChatEnd2()
    {
        channel.Notify("chatEndNotify");
        channel.Notify("closeModule");
        if (isShow2D)
        {
            channel.PostCommand("setLive2DRandomIdle", liveID, true);
            channel.PostCommand("setLive2DExpression", liveID, "normal.exp.json");
        }
        if (guideID > 0)
        {
            channel.PostCommand("openGuide", guideID);
            isGuiding = true;
            
            if (null != GUIdePOsition)
            {
				channel.Notify("setPositionINbatt", GUIdePOsition);
                GUIdePOsition = null;
            }
            guideID = 0;
            sceneDropBusiness.lastIsWin = false;
        }
    }

    /// <summary>
    /// 点击跳过
    /// </summary>
    /// <param name="btn"></param>
    void OnClickSkip(GameObject btn)
    {
		// Skipping completes the typing, hides the big panel and settles the task immediately,
		// without showing the remaining lines.
		ChatModule.isChatDis = false;
        writeEff.Finish();
        NGUITools.SetActive(chatBig, false);
        ChatEnd1(1);
    }
}
