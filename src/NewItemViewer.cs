/*
 * Shows a "new item obtained" banner that removes itself. Create loads or requests the banner
 * prefab, instantiates it under a parent, fills it from an ItemInfo and shows it. Show schedules
 * Hide after two seconds, and a click also calls Hide. Hide runs only once: it hides the banner,
 * runs OnFinish and destroys the object. Child widgets are found lazily by Init, which SetInfo
 * calls before the Level setter needs them.
 */
using UnityEngine;

public class NewItemViewer : MonoBehaviour
{
	public delegate void DeleFinish();
	public DeleFinish OnFinish = null;
	bool _removed = false;

	private CommandChannel _channel;
	public void Init()
	{
		if (_spLevel == null)
		{
			_spLevel = transform.Find ("gtenewitem2/ifo/ifomovei/level").GetComponent<UISprite>();
			_icon = transform.Find ("gtenewitem2/ifo/icon").GetComponent<UI2DSprite>();
			_title = transform.Find ("gtenewitem2/ifo/ifomovei/title").GetComponent<UILabel>();
			_name = transform.Find ("gtenewitem2/ifo/ifomovei/name").GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// Holder so that the bundle-load callback in Create can hand the loaded prefab back.
	/// </summary>
	class ResultContainer {
		public GameObject Result;
	}
	public static GameObject Create(CommandChannel channel, ItemInfo itemInfo, Transform parent, DeleFinish onFinish = null)
	{
		ResultContainer con = new ResultContainer();
		con.Result = channel.PostCommand("getResource", "getNewItem", 0) as GameObject;
		if(con.Result == null){
			channel.PostCommand("startLoadBundles", new System.Action<System.Collections.Generic.List<ResourceInfo>>((lst)=>{
				con.Result = lst[0].content as GameObject;
			}));
		}
		// Setting the parent keeps the world transform, so the prefab's own local position and
		// scale are saved first and restored afterwards.
		GameObject obj = Instantiate(con.Result) as GameObject;
		Vector3 v = obj.transform.localPosition;
		Vector3 scale = obj.transform.localScale;
		obj.transform.parent = parent;
		obj.transform.localPosition = v;
		obj.transform.localScale = scale;

		NewItemViewer info = obj.GetComponent<NewItemViewer>();
		info._channel = channel;
		info.SetInfo(itemInfo);
		info.OnFinish = onFinish;

		info.Show();
		return obj;
	}

	public void SetInfo(ItemInfo info)
	{
		Init();
		Level = info.StarLevel;
		info.SetSprite(Icon);

		// Star levels 4 and 5 get the rare-equipment title; lower levels get the plain one.
		if (info.StarLevel >= 4)
		{
			Title = GameTools.ToLanguage("新稀有装备获得");
		}
		else
		{
			Title = GameTools.ToLanguage("新装备获得");
		}

		Name = info.Name; 
	}


	public void Show()
	{
		iTween.Stop(gameObject);
		NGUITools.SetActive(gameObject, true);
		TimerUtil.SetTimeout(Hide, 2f);
	}

	void OnClick()
	{
		Hide();
	}

	/// <summary>
	/// _removed makes repeated calls, from the timer and from a click, return early. Deactivation
	/// happens before OnFinish runs and the object is destroyed.
	/// </summary>
	public void Hide()
	{
		if (_removed)
		{
			return;
		}
		NGUITools.SetActive(gameObject, false);
		callFinish();
		_removed = true;
	}

	private void callFinish()
	{
		if (OnFinish != null) OnFinish();
		Destroy(gameObject);
	}

	public int Level
	{
		get
		{
			return _level;
		}
		set
		{
			// Uses the same 1 to 5 range check and border sprite names as ItemViewer.
			if (value < 1 || value > 5)
			{
				throw new System.ArgumentException("物品级别无效");
			}
			_spLevel.spriteName = "icon_border" + ItemViewer.LevelChar[value];
			_level = value;

		}
	}

	public UI2DSprite Icon
	{
		get
		{
			return _icon;
		}
	}

	public string Title
	{
		get
		{
			return _title.text;
		}
		set
		{
			_title.text = value;
		}
	}

	public string Name
	{
		get
		{
			return _name.text;
		}
		set
		{
			_name.text = value;
		}
	}
	private int _level = 0;
	private UI2DSprite _icon;
	private UISprite _spLevel;
	private UILabel _title;
	private UILabel _name;
	public void Remove()
	{
		TimerUtil.StopInterval(Hide);
		TimerUtil.StopInterval(callFinish);
	}

}
