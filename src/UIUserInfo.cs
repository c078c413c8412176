using UnityEngine;

/// <summary>
/// View of the player's info (UserInfo): nickname, id, rank, experience and VIP level, with the
/// close button. isInfoFlag is set while the view exists, so the hall camera keeps still.
/// </summary>
public class UIUserInfo : BaseMono
{
    public static bool isInfoFlag;

    public UILabel labNickName;
    public UILabel labUserId;
    public UILabel labLevel;
    public UILabel labExp;
    public UILabel labVip;
    public GameObject btnClose;

    void Awake()
    {
        isInfoFlag = true;
        labNickName = GetSelfChildComponent<UILabel>("labNickName");
        labUserId = GetSelfChildComponent<UILabel>("labUserId");
        labLevel = GetSelfChildComponent<UILabel>("labLevel");
        labExp = GetSelfChildComponent<UILabel>("labExp");
        labVip = GetSelfChildComponent<UILabel>("labVip");
        btnClose = GetSelfChild("btnClose");
    }

    void OnDestroy()
    {
        isInfoFlag = false;
    }
}
