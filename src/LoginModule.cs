/*
 * Drives the start screen and the login flow up to the hand-off to the hall. The constructor
 * fetches the user business object and preloads the start view. Init adds a shared pre-loading
 * view once, loads the start view and listens for loginSuccess. When the start view is ready, it
 * wires the start button, attaches a ServerMono for server selection and adds the chat module.
 * Pressing start checks the server selection and runs an in-game or SDK login. That login's
 * callback sends the role login request, and the loginSuccess event then removes this module and
 * tells the hall to take over.
 */
using System;
using UnityEngine;


public class LoginModule : BaseModule
{
    /// <summary>
    /// This field is static, so it outlives any single module instance. Destroy leaves it in place,
    /// and Init creates it only while it is still null.
    /// </summary>
    private static GameObject _view_turnpreloading;
    private GameObject _viewLogin;
    private GameObject _viewRegister;
    private GameObject _viewStart;
    private GameUserBusinessObject _gameUserBusinessObject;

    private GameObject btn_start;

    private ServerMono serverMono;

    private TimerUtil tu;

    public LoginModule(CommandChannel c) : base(c)
    {
        _gameUserBusinessObject = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        StartPreLoad("Startview");
    }

    public override void Init()
    {
        if (_view_turnpreloading == null)
        {
            _view_turnpreloading = this.AddChild("TurnPreLoading", LayerType.LAYER_UI);
            StepPreLoading _stepPreLoading = _view_turnpreloading.AddComponent<StepPreLoading>();
            _stepPreLoading.SetChannel(_channel);
        }


        this.AddChild("Startview", StartViewLoadComplete, LayerType.LAYER_UI);

        // This listener is registered here and removed in Destroy. Receiving this event is what
        // ends the login module.
        channel.AddDataListener("loginSuccess", LoginSuccessEvt);
    }

    private object LoginSuccessEvt(object[] values)
    {
        // Asks for this module's removal, then notifies listeners to switch to the hall target.
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_LOGIN);
        channel.Notify("turnto_hall_notify", TargetType.hall);
        return null;
    }

    // 资源加载完毕
    public void MainLoadComplete(GameObject obj)
    {
    }

    #region Login

    public void Test()
    {
    }

    private void StartViewLoadComplete(GameObject obj)
    {
        _viewStart = obj;
        this.btn_start = _viewStart.transform.Find("Startview_btn").gameObject;
        UITexture uiBg = _viewStart.transform.Find("bg_1").gameObject.GetComponent<UITexture>();
        channel.PostCommand("setUITexture", uiBg, "bt_login_3");
        UITexture uiBgTop = _viewStart.transform.Find("bg_1_top").gameObject.GetComponent<UITexture>();
        channel.PostCommand("setUITexture", uiBgTop, GameState.Geti18nName("bt_login_3_top"));
        _viewStart.transform.Find("AnchorBottomDown/lbl_version").GetComponent<UILabel>().text =
            "v" + SDKMono.localClientVersion;
        UIEventListener.Get(this.btn_start).onClick = ClickStartBtn;

        _viewStart.AddComponent<UpdateNotifyMono>().Init(channel);

        //添加聊天模块
        _channel.PostCommand("moduleAdd", ModuleConst.MODULE_CHAT);
        ioo.gameManager.RemovePreload();
        channel.Notify("set_preLoad_img");

        // The ServerMono sits on the serverPanel child and fetches the server list itself.
        // ClickStartBtn reads its ErrorCode, so it is created in the same callback that wires the
        // start button.
        serverMono = _viewStart.transform.Find("serverPanel").gameObject.AddComponent<ServerMono>();
        serverMono.SetChannel(_channel);
    }

    private void ClickStartBtn(GameObject obj)
    {
        SoundManager.PlaySound(4115);

        // ErrorCode is non-zero when no listed server is selected or the selected one has status
        // 1. In that case the alert shows the code and no login starts.
        if (serverMono.ErrorCode > 0)
        {
            Alert.Show(serverMono.ErrorCode);
        }
        else
        {
            // There are two login paths. One adds the in-game login prefab under uiLayer, whose
            // OnLoginFinished calls LoginCallback. The other is the SDK login, optionally masked
            // by the network loading overlay.
            if (SDKMono.otakuLogin)
            {
                GameObject rootObj = GameObject.Find("uiLayer");
                NGUITools.AddChild(rootObj, Resources.Load("Prefabs/IOSLogin", typeof(GameObject)) as GameObject).
                    GetComponent<IOSLoginUIManager>().OnLoginFinished = LoginCallback;
            }
            else
            {
                if (SDKMono.loginMask && channel != null)
                    channel.Notify("showNetLoading");
                SDKMono.Login(LoginCallback);
            }
        }
    }

    private void ShowStartBtn()
    {
        if (btn_start)
        {
            btn_start.SetActive(true);
        }
    }

    private void HideStartBtn()
    {
        btn_start.SetActive(false);
        tu = TimerUtil.SetTimeout(ShowStartBtn, 15f);
    }

    private void LoginCallback(bool success)
    {
        // The overlay is hidden under the same loginMask condition that showed it in
        // ClickStartBtn.
        if (SDKMono.loginMask && channel != null)
            channel.Notify("hideNetLoading");
        if (success)
        {
            LoginServer(SDKMono.deviceID, SDKMono.retailID, SDKMono.appId, SDKMono.cId, SDKMono.retailUser,
                SDKMono.token, SDKMono.tokenExpire, SDKMono.sign);
        }
        else
        {
            // On failure the start button is made active again so the player can retry.
            ShowStartBtn();
        }
    }

    private void LoginServer(string deviceID, string retailID, string appId, string cId, string uid, string token,
        string tokenExpire, string sign)
    {
        GameUserBusinessObject gameUserBusinessObject =
            _channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        // A null deviceID selects credential login: the retailer fields are copied into the
        // business object and the stored deviceID is kept. Otherwise only deviceID is updated and
        // the other fields keep their earlier values. Either way, the request sends every field of
        // the business object, with an empty string as the last argument.
        if (deviceID == null)
        {
            gameUserBusinessObject.retailID = retailID;
            gameUserBusinessObject.appId = appId;
            gameUserBusinessObject.cId = cId;
            gameUserBusinessObject.uid = uid;
            gameUserBusinessObject.token = token;
            gameUserBusinessObject.tokenExpire = tokenExpire;
            gameUserBusinessObject.sign = sign;
        }
        else
        {
            gameUserBusinessObject.deviceID = deviceID;
        }
        _channel.Net.HTTP_ROLE_LOGIN(gameUserBusinessObject.deviceID, gameUserBusinessObject.retailID,
            gameUserBusinessObject.appId, gameUserBusinessObject.cId,
            gameUserBusinessObject.uid, gameUserBusinessObject.token,
            gameUserBusinessObject.tokenExpire, gameUserBusinessObject.sign, string.Empty);
    }

    public override void Destroy()
    {
        if (tu != null)
        {
            tu.Destroy();
        }
        UnityEngine.Object.DestroyObject(_viewLogin);
        UnityEngine.Object.DestroyObject(_viewRegister);
        UnityEngine.Object.DestroyObject(_viewStart);
        // Runs after the views are destroyed, so assets used only by those views count as unused.
        Resources.UnloadUnusedAssets();
        TimerUtil.StopInterval(ShowStartBtn);
        channel.RemoveDataListener("loginSuccess", LoginSuccessEvt);
    }

    public void LoginLoadComplete(GameObject obj)
    {
        _viewLogin = obj;
    }

    /// <summary>
    /// Loads the register view only when none is open. OnBackHandler destroys it and clears the
    /// field, so a later click loads it again.
    /// </summary>
    private void onRegisterClick()
    {
        if (_viewRegister == null)
        {
            this.AddChild("Register", RegLoadComplete, LayerType.LAYER_UI);
        }
    }

    public void RegLoadComplete(GameObject obj)
    {
        _viewRegister = obj;

        UIButton backBtn = _viewRegister.transform.Find("retbtn").GetComponent<UIButton>();
        EventDelegate.Add(backBtn.onClick, OnBackHandler);
    }

    private void OnBackHandler()
    {
        UnityEngine.Object.Destroy(_viewRegister);
        _viewRegister = null;
    }

    #endregion
}
