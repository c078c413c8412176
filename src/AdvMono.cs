/*
 * Shows a web page in a UniWebView attached to a new GameObject. The page loads immediately but is
 * shown only after a successful load, and a failed load tears the view down. The back button tears
 * it down, sends "SetDevCamera" true on the channel, and destroys this panel.
 */
using UnityEngine;


public class AdvMono : BaseMono
{
	public string website;
	private GameObject btnClose;

	private CommandChannel channel;
	
	private GameObject _noticeGameObject;
	
	private UniWebView _webView;
	
	
	void Start(){
		btnClose = GetChild(self,"messageclose");
		UIEventListener.Get(btnClose).onClick = OnClickBack;
		
		OpenAdvPanel();
	}
	
	public void OpenAdvPanel(){
		_noticeGameObject = new GameObject();
		_webView = _noticeGameObject.AddComponent<UniWebView>();
		// website and the channel must be set before Start, which calls this method.
		_webView.url = website;
		Debug.Log("_webView.url=“" + _webView.url + "”\n");
		_webView.loadOnStart = false;
		_webView.autoShowWhenLoadComplete = false;
		_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		_webView.OnLoadComplete += OnLoadComplete;
		_webView.Load();
	
	}
	
	/// <summary>
	/// When a failed load has already cleared _webView, the null check skips the web-view teardown,
	/// and only the holder object is destroyed again.
	/// </summary>
	private void CloseAdvPanel(){
		if (_webView != null) {
			_webView.Hide();
			GameObject.Destroy(_webView);
			_webView.OnLoadComplete -= OnLoadComplete;
			_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
			_webView = null;
		}
		
		GameObject.Destroy(_noticeGameObject);
		_noticeGameObject = null;
		
	}
	
	/// <summary>
	/// The top inset scales 100 screen pixels to the helper's units. For example, with
	/// Screen.height 1920 and screenHeight 960, top = 960 * 100/1920 = 50. Because offsetWidth is
	/// 0, left and right are 0, and bottom is 0.
	/// </summary>
	private UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
			int designWidth = 100;
			int offsetWidth = 0;
			float width_ratio = (float)offsetWidth/Screen.width;
		    float height_ratio = (float)designWidth/Screen.height;
		    
		    int top = (int)(UniWebViewHelper.screenHeight * height_ratio);
		    int left = (int)(UniWebViewHelper.screenWidth * width_ratio);
		    int bottom = 0;
		    int right = (int)(UniWebViewHelper.screenWidth * width_ratio);
		    
		    Debug.Log("Screen.width:"+Screen.width+" Screen.height:"+Screen.height);
		    Debug.Log("width_ratio:"+width_ratio +" height_ratio:"+height_ratio);
		    Debug.Log("UniWebViewHelper.screenWidth:"+UniWebViewHelper.screenWidth+" UniWebViewHelper.screenHeight:"+UniWebViewHelper.screenHeight);
		    Debug.Log("TopInset:"+top +" LeftInset:"+left+" BottomInset"+bottom +" RightInset"+right);
		    return new UniWebViewEdgeInsets(top, left, bottom, right);
	}
	
	private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			webView.Show();
		} else {
			CloseAdvPanel();
		}
	}
	
	public void SetChannel(CommandChannel _channel){
		this.channel = _channel;
	}
	
	private void OnClickBack(GameObject btn){
		CloseAdvPanel();
		channel.Notify("SetDevCamera",true);
		NGUITools.Destroy(gameObject);
	}
}
