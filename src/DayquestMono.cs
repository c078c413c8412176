using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily quest score bar (Daypros) of the achievements window: the score that today's quests
/// have earned, against the highest reward threshold of table 50 (each reward id is its score).
/// Each row is a score box (box<id>) at its positionX; a box whose score is reached and not yet
/// received sends get_questreward. Redrawn on "refresh_questbar". SetChannel must run before Start.
/// </summary>
public class DayquestMono : BaseMono {
	private CommandChannel channel;

	private AchievementBusinessObject _achievement;
	private Dictionary<int, QuestrewardData> _qrDatas = new Dictionary<int, QuestrewardData>();

	private UIProgressBar pro_dayquest;
	private UILabel lbl_score;

	void Start() {
		_achievement = (AchievementBusinessObject)channel.PostCommand("getBusiness", "achievement");
		_qrDatas = (Dictionary<int, QuestrewardData>)channel.PostCommand("getSystemDataList", 50);

		pro_dayquest = GetComponent<UIProgressBar>();
		lbl_score = GetSelfChildComponent<UILabel>("lbl_score");
		foreach (QuestrewardData item in _qrDatas.Values) {
			GameObject box = GetSelfChild("box" + item.id);
			box.transform.localPosition = new Vector3(item.positionX, box.transform.localPosition.y, 0f);
			box.GetComponent<UISprite>().spriteName = item.icon;
			GetUIData(box).data = item.id;
			UIEventListener.Get(box).onClick = OnClickBox;
		}

		// The window posts its first "refresh_questbar" before this Start runs, so the bar draws
		// itself once here.
		channel.AddDataListener("refresh_questbar", RefreshQuestBar);
		RefreshQuestBar(null);
	}

	/// <summary>
	/// With score 60 and reward ids 50 and 100 the label reads "60/100" and the bar is at 0.6.
	/// </summary>
	public object RefreshQuestBar(object[] value) {
		int maxScore = 0;
		foreach (QuestrewardData item in _qrDatas.Values) {
			if (item.id > maxScore) {
				maxScore = item.id;
			}
			NGUITools.SetActive(GetChild(GetSelfChild("box" + item.id), "spr_got"), _achievement.rrList.Contains(item.id));
		}
		lbl_score.text = _achievement.qScore + "/" + maxScore;
		pro_dayquest.value = maxScore > 0 ? Mathf.Min(1f, (float)_achievement.qScore / maxScore) : 0f;
		return null;
	}

	private void OnClickBox(GameObject box) {
		int score = (int)GetUIData(box).data;
		if (_achievement.qScore >= score && !_achievement.rrList.Contains(score)) {
			SoundManager.PlaySound(4132);
			channel.Net.HTTP_GET_QUESTREWARD(score);
		}
	}

	public void SetChannel(CommandChannel _channel) {
		channel = _channel;
	}

	private void OnDestroy() {
		channel.RemoveDataListener("refresh_questbar", RefreshQuestBar);
	}
}
