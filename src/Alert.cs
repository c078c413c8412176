/*
 * Shows a modal message box built from an error-code entry and reports which button the player
 * clicked. Show fills the text, title, button labels and callbacks on a new Alert, then Init asks
 * the panel manager to create the "Alert" panel on the alert layer. The rest of the setup waits
 * for OnCallBack, which runs once the panel object exists: it finds the child widgets, picks which
 * buttons to show and wires up the click handlers. Either click destroys the panel, then runs the
 * matching callback if one was given.
 */
using System;
using UnityEngine;

/// <summary>
/// alert提示框显示
/// </summary>
public class Alert : BaseMono
{
    /// <summary>
    /// OnCallBack compares flag with these values. YES shows only the submit button and CANCEL
    /// shows only the cancel button; any other value, such as the field default 3, shows both.
    /// </summary>
    public static int YES = 1;
    public static int CANCEL = 2;


    /// <summary>
    /// Show sets these callbacks and the click handlers run them after the panel is destroyed. A
    /// null callback means the click only closes the alert.
    /// </summary>
    private Action Fun_Submit_CallBack;
    private Action Fun_Cancle_CallBack;

    /// <summary>
    /// 默认都有
    /// </summary>
    private int flag = 3;

    private string text;
    private string title;
    private GameObject _btnSubmit;
    private GameObject _btnCancel;

    private UILabel _labText;
    private GameObject bgMask;
    /// <summary>
    /// 绑定窗口对象
    /// </summary>
    private GameObject obj;
    private bool isAddMask;
    private string subText;
    private string canText;
    private UILabel subLabel;
    private UILabel canLabel;




    /// <summary>
    /// 显示提示框
    /// </summary>
    /// <param name="errorID">提示语ID</param>
    /// <param name="flag">显示的按钮</param>
    /// <param name="other">其他参数</param>
    /// <param name="onSubmitCallBack">鼠标点击确定按钮后的回调函数</param>
    /// <param name="onCancleCallBack">鼠标点击取消按钮后的回调函数</param>
    /// <param name="isAddMask">是否需要显示遮挡层</param>
    public static void Show(int errorID, int flag = 1, string[] other = null, Action onSubmitCallBack = null, Action onCancleCallBack = null, bool isAddMask = true, string subText = "确定", string canText = "取消")
    {
        Alert alert = new Alert();
        ErrorcodeData data = ioo.fileDataManager.GetSystemData(20, errorID) as ErrorcodeData;
        if (data != null)
        {
            alert.text = data.content;
            //替换换行符
            alert.text = alert.text.Replace("/n", Environment.NewLine);
            if(other != null)
            {
                for (int i = 0; i < other.Length; i++)
                {
                    // Placeholders are numbered from 1, so other[0] replaces "#1". Content "cost
                    // #1 gold" with other {"50"} becomes "cost 50 gold".
                    alert.text = alert.text.Replace("#" + (i + 1), other[i]);
                }
            }
        }
        else
        {
            // When there is no entry for the ID, the message shows the ID itself, for example
            // "error: 42".
            alert.text = "error: " + errorID;
        }

        alert.title = GameTools.ToLanguage("系统提示");
        alert.flag = flag;
        alert.Fun_Submit_CallBack = onSubmitCallBack;
        alert.Fun_Cancle_CallBack = onCancleCallBack;
        alert.isAddMask = isAddMask;

        alert.subText = GameTools.ToLanguage(subText);
        alert.canText = GameTools.ToLanguage(canText);

        // Panel creation goes through the panel manager, so the widgets are not ready when Show
        // returns.
        alert.Init();
    }

    public  void Awake()
    {
     

    }


    /// <summary>
    /// 销毁对象
    /// </summary>
    public  void Destroy()
    {
        GameObject.DestroyObject(obj);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Without a panel manager no panel is created, so the alert never appears and neither
        // callback can run.
        if (ioo.panelManager != null)
        {
            ioo.panelManager.CreatePanel("Alert", LayerType.LAYER_ALERT, OnCallBack);
        }
    }

    /// <summary>
    /// 窗口对象初始化完成回调
    /// </summary>
    /// <param name="obj"></param>
    public void OnCallBack(GameObject obj)
    {
        // Destroy removes this stored panel object later.
        this.obj = obj;
        Alert alert = this.obj.GetComponent<Alert>();

        _btnSubmit = GetChild(this.obj, "btn_submit");
        _btnCancel = GetChild(this.obj, "btn_cancel");
        bgMask = GetChild(this.obj, "bgMask");

        subLabel = GetChild(this.obj, "lbl_sub").GetComponent<UILabel>();
        canLabel = GetChild(this.obj, "lbl_can").GetComponent<UILabel>();

        _labText = GetChildComponent<UILabel>(this.obj, "lab_text");
        _labText.text = text;

        // A single visible button takes the cancel button's position with x set to 0. This centres
        // it horizontally and keeps its height.
        if (this.flag == Alert.YES)
        {
            //没有取消按钮
            Vector3 loc = _btnCancel.transform.localPosition;
            loc.x = 0;
            NGUITools.SetActive(_btnSubmit, true);
            NGUITools.SetActive(_btnCancel, false);
            _btnSubmit.transform.localPosition = loc;
        }
        else if (this.flag == Alert.CANCEL)
        {
            //没有确定按钮
            Vector3 loc = _btnCancel.transform.localPosition;
            loc.x = 0;
            NGUITools.SetActive(_btnSubmit, false);
            NGUITools.SetActive(_btnCancel, true);
            _btnCancel.transform.localPosition = loc;
        }
        else
        {
            NGUITools.SetActive(_btnSubmit, true);
            NGUITools.SetActive(_btnCancel, true);
        }
        NGUITools.SetActive(bgMask, isAddMask);

        // Assigning onClick replaces any earlier handler on these buttons.
        UIEventListener.Get(_btnSubmit).onClick = OnSubmitEvt;
        UIEventListener.Get(_btnCancel).onClick = OnCancelEvt;

        //设置按钮名字
        subLabel.text = subText;
        canLabel.text = canText;
    }

    /// <summary>
    /// 点击确定
    /// </summary>
    /// <param name="obj"></param>
    private void OnSubmitEvt(GameObject obj)
    {
        SoundManager.PlaySound(4115, null, 1f);
        // The panel is closed first, and only then does the optional callback run.
        Destroy();
        if (Fun_Submit_CallBack != null)
        {
            Fun_Submit_CallBack();
        }
    }

    /// <summary>
    /// 点击取消
    /// </summary>
    /// <param name="obj"></param>
    private void OnCancelEvt(GameObject obj)
    {
        SoundManager.PlaySound(4115, null, 1f);
        Destroy();
        if (Fun_Cancle_CallBack != null)
        {
            Fun_Cancle_CallBack();
        }
    }
}
