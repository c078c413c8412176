/*
 * Controls the update-notice panel. Start looks up the child widgets, anchors the top-left anchor
 * to the parent, wires three buttons, loads the localized background and fills the notice text.
 * Init stores the channel and an optional callback, which runs only on the first close and is then
 * cleared. Opening the notice hides the video button, and closing it shows the button again.
 */
using System;
using UnityEngine;

public class UpdateNotifyMono : BaseMono {
  private GameObject notify;
  private UILabel lbl_notify;
  private UILabel lbl_time;
  private CommandChannel channel;
  private UIAnchor UIAnchorLeftTop;
  private UITexture bg_1;
  private Action onFirstClose; 

  public void Init(CommandChannel _channel, Action _onFirstClose = null) {
    SetChannel(_channel);
    onFirstClose = _onFirstClose;
  }

  private void Start() {
    bg_1 = GetSelfChildComponent<UITexture>("bg_1");
    UIAnchorLeftTop = GetChildComponent<UIAnchor>(self, "UIAnchorLeftTop");
    // The anchor is resolved against the parent object, so the panel needs a parent when Start
    // runs.
    UIAnchorLeftTop.container = this.transform.parent.gameObject;
    notify = GetChild(self, "notify");
    // The top background strip is shown only when the SDK identifier equals one specific value.
    GetChild(self, "bg_1_top").SetActive(SDKMono.sdk == "Bili");
    var btn = GetChild(self, "btn_ok");
    UIEventListener.Get(btn).onClick = OnCloseNotify;
    var btn2 = GetChild(self, "btn_showNotify");
    UIEventListener.Get(btn2).onClick = OnShowNotify;
    var btn3 = GetChild(self, "btn_playVideo");
    UIEventListener.Get(btn3).onClick = OnPlayVideo;
    lbl_notify = GetChildComponent<UILabel>(self, "lbl_notify");
    lbl_time = GetChildComponent<UILabel>(self, "lbl_time");
    SetUITexture(bg_1, GameState.Geti18nName("bt_login_3"), 0);

    WWWGetNotify();
  }

  void WWWGetNotify () {
    lbl_time.text = string.Empty;
    // An empty notice string falls back to text entry 60073.
    if (string.IsNullOrEmpty(NoticeManager.gonggao)) {
      lbl_notify.text = GameTools.GetText(60073);
    } else {
      lbl_notify.text = NoticeManager.gonggao;
    }
  }

  void OnShowNotify (GameObject btn) {
    SoundManager.PlaySound(4115);
    if (!notify.activeSelf) {
      NGUITools.SetActive(notify, true);
    }

    var btn3 = GetChild(self, "btn_playVideo");
    btn3.SetActive(false);
  }

  void OnCloseNotify (GameObject btn) {
    SoundManager.PlaySound(4115);
    NGUITools.SetActive(notify, false);

    if (onFirstClose != null) {
      onFirstClose();
      onFirstClose = null;
    }

    var btn3 = GetChild(self, "btn_playVideo");
    btn3.SetActive(true);
  }

  void OnPlayVideo(GameObject btn) {
    SoundManager.PlaySound(4115);
    Util.PlayVideo();
  }

  public void SetChannel(CommandChannel _channel) {
    channel = _channel;
  }

}
