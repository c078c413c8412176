/*
 * Drives a guide overlay: assigning Data rebuilds the panel from a GuideData record, choosing
 * between a highlighted touch target and a full-screen click mask, showing or hiding the chat
 * dialog, and then placing the target. setpositioninbatt frames the target with four background
 * panels, left, right, top and bottom, that leave a hole the size of poswidth by posheight around
 * it. The isFirst flag is shared state: the first placement from data snaps into place, and later
 * ones tween over 0.7 seconds. Clicks on the mask call touchAction.
 */
using UnityEngine;
using System.Collections;

public class UIGuide: BaseMono {
    public GameObject dialogWin;
    public GameObject touchTargetUI;
	public UILabel labChatMessage;
    public GuideData _data;
	public GameObject leftBg;
	public GameObject rightBg;
    public GameObject topBg;
    public GameObject downBg;
    public System.Action<GuideData> OnGuideEvt;
    public GameObject maskBg;
    public delegate void Action();
    public Action touchAction;
    bool isFirst = true;

    /// <summary>
    /// The click handler is registered on maskBg before the mask is hidden, so it is already in
    /// place when InitUI later shows the mask.
    /// </summary>
    public void Awake() {
       UIEventListener.Get(maskBg).onClick+=MaskTouchClickEvt;
       maskBg.SetActive(false);
    }

    void MaskTouchClickEvt(GameObject obj) {
       touchAction();
    }

	public GuideData Data {
		get {
			return _data;
		}
		// Only this setter rebuilds the UI; writing the public _data field directly changes
		// nothing on screen.
		set {
			_data = value;
			InitUI ();
		}
	}

    //初始化整个界面通过_data
	private void InitUI(){
        
        // A clickScreen value other than 0 or 1 leaves the active state of the target and the mask
        // as it was.
        if (_data.clickScreen == 0) {
            touchTargetUI.SetActive(true);
            maskBg.SetActive(false);

        } else if (_data.clickScreen == 1) {
            touchTargetUI.SetActive(false);
            maskBg.SetActive(true);
        }
        labChatMessage.text = _data.guidetext;
        dialogWin.transform.localPosition = new Vector3(_data.textposX, _data.textposY,0);
        setpositioninbatt();

        // A null or empty guidetext hides the whole dialog window instead of showing an empty
        // bubble.
        if (_data.guidetext == null || _data.guidetext == string.Empty) {
            dialogWin.SetActive(false);
        } else {
            dialogWin.SetActive(true);
            labChatMessage.text = _data.guidetext;
        }
        
	}
    //设置四个背景及遮罩的显示
	public void CancelMask(bool enable){
	    // The same flag is applied to all four framing panels and the mask.
	    leftBg.SetActive(enable);
		topBg.SetActive(enable);
		downBg.SetActive(enable);
		rightBg.SetActive(enable);
        maskBg.SetActive(enable);
	}
    /// <summary>
    /// 设置动态引导位置 batt temppos战斗需要动态传入位置
    /// </summary>
    /// <param name="battemppos"></param>
    public void setpositioninbatt(object battemppos = null) {
        // For these two ids, any passed position is replaced by the world position of a named
        // scene object, so those steps follow live UI elements.
        if (_data.id == 10003) {
            GameObject found = GameObject.Find("UI Root/Camera/uiLayer/RoomView/LeftTop/Interact");
            battemppos = found.transform.position;
        }
        if (_data.id ==10013) {
            GameObject found = GameObject.Find("UI Root/Camera/uiLayer/RoomView/LeftTop/Duty");
            battemppos = found.transform.position;
        }
        Vector3 local;
        local = new Vector3();

        if(battemppos!=null){
            local = (Vector3)battemppos;
        }
        //箭头宽高
        int targetwidth = (int)_data.poswidth;
        int targetheight = (int)_data.posheight;
        //遮罩的宽高
        int staticwidth = 1500;
        int staticheight = 1500;
        // With no position given, the target comes from posX and posY in the data; the else branch
        // uses the passed world position instead.
        if (battemppos == null) {
            if (isFirst) {
                touchTargetUI.transform.localPosition = new Vector3(_data.posX, _data.posY, 0);
                isFirst = false;
            } else {
                Hashtable hash = iTween.Hash("position", new Vector3(_data.posX, _data.posY, 0), "islocal", true, "time", 0.7f);
                // An inactive target, as in mask mode, is not moved at all.
                if (touchTargetUI.activeSelf) {
                    iTween.MoveTo(touchTargetUI, hash);
                }              
            }
            //左边背景初始化宽、高   
            leftBg.GetComponent<UIWidget>().width = staticwidth;
            leftBg.GetComponent<UIWidget>().height = staticheight;

            //左边背景位置计算
            int leftX = (int)_data.posX - staticwidth / 2 - targetwidth / 2;
            leftBg.transform.localPosition = new Vector3(leftX, 0, 0);

            //右边背景位置计算
            int rightX = (int)_data.posX + staticwidth / 2 + targetwidth / 2;
            rightBg.transform.localPosition = new Vector3(rightX, 0, 0);
            //右边背景初始化宽、高
            rightBg.GetComponent<UIWidget>().width = staticwidth;
            rightBg.GetComponent<UIWidget>().height = staticheight;

            //上背景初始化
            int topheight = 1000;
            topBg.GetComponent<UIWidget>().width = targetwidth;
            topBg.GetComponent<UIWidget>().height = topheight;

            //上背景位置计算
            int topY = (int)_data.posY + topheight / 2 + targetheight / 2;
            topBg.transform.localPosition = new Vector3((int)_data.posX, topY, 0);

            //下背景初始化
            downBg.GetComponent<UIWidget>().width = targetwidth;
            downBg.GetComponent<UIWidget>().height = topheight;

            //下背景位置计算
            int downY = (int)_data.posY - topheight / 2 - targetheight / 2;
            downBg.transform.localPosition = new Vector3((int)_data.posX, downY, 0);
        } else{
            //转成本地坐标
            local = base.transform.parent.InverseTransformPoint(local);
            Hashtable hash = iTween.Hash("position", new Vector3(local.x, local.y, local.z), "islocal", true, "time", 0.7f);
            if (touchTargetUI.activeSelf) {
                iTween.MoveTo(touchTargetUI, hash);
            }
            
            //左边背景初始化宽、高   
            leftBg.GetComponent<UIWidget>().width = staticwidth;
            leftBg.GetComponent<UIWidget>().height = staticheight;

            //左边背景位置计算
            float leftX = Mathf.RoundToInt(local.x) - staticwidth / 2 - targetwidth / 2;
            leftBg.transform.localPosition = new Vector3(leftX, 0, 0);

            //右边背景位置计算
            float rightX = Mathf.RoundToInt(local.x) + staticwidth / 2 + targetwidth / 2;
            rightBg.transform.localPosition = new Vector3(rightX, 0, 0);
            //右边背景初始化宽、高   
            rightBg.GetComponent<UIWidget>().width = staticwidth;
            rightBg.GetComponent<UIWidget>().height = staticheight;

            //上背景初始化
            int topheight = 1000;
            topBg.GetComponent<UIWidget>().width = targetwidth;
            topBg.GetComponent<UIWidget>().height = topheight;

            //上背景位置计算
            float topY = Mathf.RoundToInt(local.y) + topheight / 2 + targetheight / 2;
            topBg.transform.localPosition = new Vector3(Mathf.RoundToInt(local.x), topY, 0);

            //下背景初始化
            downBg.GetComponent<UIWidget>().width = targetwidth;
            downBg.GetComponent<UIWidget>().height = topheight;

            //下背景位置计算
            float downY = Mathf.RoundToInt(local.y) - topheight / 2 - targetheight / 2;
            downBg.transform.localPosition = new Vector3(Mathf.RoundToInt(local.x), downY, 0);
            battemppos = null;
        }
        
    }
}
