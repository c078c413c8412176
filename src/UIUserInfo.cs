using UnityEngine;

/// <summary>
/// View of the player's info (UIUserInfo): nickname, id, rank, experience and VIP level, with the
/// close button, and the exchange code input (ExchangeCodeInput: the code and its confirm).
/// isInfoFlag is set while the view exists, so the hall camera keeps still.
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
    public UIInput inputCode;
    public GameObject btnExchange;

    void Awake()
    {
        isInfoFlag = true;
        labNickName = GetSelfChildComponent<UILabel>("labNickName");
        labUserId = GetSelfChildComponent<UILabel>("labUserId");
        labLevel = GetSelfChildComponent<UILabel>("labLevel");
        labExp = GetSelfChildComponent<UILabel>("labExp");
        labVip = GetSelfChildComponent<UILabel>("labVip");
        btnClose = GetSelfChild("btnClose");
        GameObject exchangeCodeInput = GetSelfChild("ExchangeCodeInput");
        inputCode = GetChildComponent<UIInput>(exchangeCodeInput, "inputCode");
        btnExchange = GetChild(exchangeCodeInput, "btnExchange");
    }

    void OnDestroy()
    {
        isInfoFlag = false;
    }
}
