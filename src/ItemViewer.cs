/*
 * Displays one item slot: icon, frame and level sprites by star level, a name, a count, a "new"
 * marker and an optional shine. Child widgets are found lazily by init, which every property
 * calls, so a viewer can be filled before Unity starts it. SetInfo copies an ItemInfo onto these
 * widgets, and Convert plays a two-stage iTween flip that swaps in a new item halfway through. A
 * click asks the shared static channel to show the item's tip.
 */
using UnityEngine;
using System;

public class ItemViewer : MonoBehaviour
{
	private int _itemID;
	private bool _pressing;
	private UISprite _sprBG;
	private UISprite _sprFG;
	private UISprite _sprLevel;
	private UISprite _sprNew;
	private UI2DSprite _sprIcon;
	private UI2DSprite _sprShine;
	private UILabel _lbName;
	private UILabel _lbCount;
    public UISprite selectBg;
	private bool _new;
	private bool _shine;
	private int _level;
    private int _isPlus;

    public bool useTips = true;

	/// <summary>
	/// The Level setter accepts only 1 to 5, so sprite names are built from the entries at index 1
	/// and above.
	/// </summary>
	public static string[] LevelChar = { "x", "D", "C", "B", "A", "S" };
	public static float TipPressTime
	{
		get
		{
			return 0.5f;
		}
	}

	/// <summary>
	/// Shared by every viewer. SetChannel must be called before any click, because OnClick posts
	/// through it.
	/// </summary>
	private static CommandChannel _channel;
	public static void SetChannel(CommandChannel channel)
	{
		_channel = channel;
	}

	public static CommandChannel Channel
	{
		get
		{
			return _channel;
		}
	}

	/// <summary>
	/// Runs its body once, guarded by _sprIcon being null. It needs the children bg, fg, level,
	/// new, name and count; shine and selectBg are optional.
	/// </summary>
	private void init()
	{
		if (_sprIcon == null)
		{
			_sprIcon = GetComponent<UI2DSprite>();

			_sprBG = transform.FindChild ("bg").GetComponent<UISprite>();
			_sprFG = transform.FindChild ("fg").GetComponent<UISprite>();
			_sprLevel = transform.FindChild ("level").GetComponent<UISprite>();
			_sprNew = transform.FindChild ("new").GetComponent<UISprite>();
            if (transform.FindChild("shine") != null)
            {
                _sprShine = transform.FindChild("shine").GetComponent<UI2DSprite>();
            }
			_lbName = transform.FindChild ("name").GetComponent<UILabel>();
			_lbCount = transform.FindChild ("count").GetComponent<UILabel>();

            if (transform.FindChild("selectBg"))
            {
                selectBg = transform.FindChild("selectBg").GetComponent<UISprite>();
            }

			NGUITools.SetActive(_sprNew.gameObject, false);
            if (_sprShine != null)
            {
                NGUITools.SetActive(_sprShine.gameObject, false);
            }

			_level = 1;
            _isPlus = 0;
			_sprBG.spriteName = "框底" + LevelChar[_level];
			_sprLevel.spriteName = LevelChar[_level];
		}
	}

	void OnClick()
	{
        if (useTips)
        {

            SoundManager.PlaySound(4132);

            Channel.PostCommand("ShowItemTip", _itemID, false);
        }
	}

	public void SetInfo(ItemInfo info)
	{
		init();

		_itemID = info.ID;
        info.SetSprite(Icon);
        // isPlus is set before Level because the Level setter picks the level sprite from it.
        isPlus = info.isPlus;
		Level = info.StarLevel;
		New = info.IsNew;
		Name = info.Name;
		// Counts of 1000 or more are shown in thousands using integer division, so 1500 becomes
		// "1k" and 999 stays "999". The count label only appears for counts above 1.
		if (info.Count < 1000)
		{
			Count = info.Count.ToString();
		}
		else
		{
			Count = info.Count / 1000 + "k";
		}

		if (info.Count > 1)
		{
			NGUITools.SetActive(_lbCount.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(_lbCount.gameObject, false);
		}

		// Type 4 items show no level sprite; this overrides what the Level setter just chose.
		if (info.Type == 4)
		{
			_sprLevel.spriteName = string.Empty;
		}

		Shine = false;
	}

	public UI2DSprite Icon
	{
		get
		{
			init();
			return _sprIcon;
		}
	}

	public string Name
	{
		get
		{
			init();
			return _lbName.text;
		}
		set
		{
			init();
			_lbName.text = value;
		}
	}

	public string Count
	{
		get
		{
			init();
			return _lbCount.text;
		}
		set
		{
			init();
			_lbCount.text = value;
		}
	}

	public bool Shine
	{
		get
		{
			init();
			return _shine;
		}
		// _shine only changes when a shine sprite exists, so on a viewer without one the getter
		// stays false.
		set
		{
			init();
            if (_sprShine != null)
            {
                NGUITools.SetActive(_sprShine.gameObject, _shine = value);
            }
		}
	}

	public bool New
	{
		get
		{
			init();
			return _new;
		}
		set
		{
			init();
			NGUITools.SetActive(_sprNew.gameObject, _new = value);
		}
	}

	public int Level
	{
		get
		{
			init();
			return _level;
		}
		set
		{
			init();
			// Out-of-range levels throw. isPlus 0 and 1 choose different level sprites, and any
			// other value leaves the previous level sprite in place.
			if (value < 1 || value > 5)
			{
				throw new System.ArgumentException("物品级别无效");
			}

			_sprBG.spriteName = "icon_border" + ItemViewer.LevelChar[value] + "3";
			_sprFG.spriteName = "icon_border" + ItemViewer.LevelChar[value] + "2";
            if (isPlus == 0)
            {
                _sprLevel.spriteName = "icon_border" + ItemViewer.LevelChar[value];
            }
            else if (isPlus == 1) {
                _sprLevel.spriteName = "icon_border" + ItemViewer.LevelChar[value] + "1";
            }
			_level = value;

		}
	}

	public delegate void DeleOnConverted();
	DeleOnConverted _onConverted = null;
	/// <summary>
	/// Flips the card. It rotates to 90 degrees over 0.5 seconds, then rot90 applies the new info,
	/// snaps to -90 and turns back to 0 before OnConverted runs the stored callback. iTween calls
	/// both steps by the names in the hash, so renaming those methods breaks the chain. _itemID
	/// changes at once, so a click during the flip targets the new item.
	/// </summary>
	public void Convert(ItemInfo newItemInfo, DeleOnConverted onConverted = null)
	{
		_onConverted = onConverted;
		_itemID = newItemInfo.ID;
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 90, 0), "time", .5f, "oncomplete", "rot90", "oncompletetarget", gameObject, "oncompleteparams", newItemInfo));
	}

	void rot90(ItemInfo newItemInfo)
	{
		SetInfo(newItemInfo);
		transform.rotation = Quaternion.Euler(0, -90, 0);
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", .5f, "oncomplete", "OnConverted", "oncompletetarget", gameObject));
	}

	void OnConverted()
	{
		if (_onConverted != null)
			_onConverted();
	}

	/// <summary>
	/// Stops any flip in progress and restores the rotation.
	/// </summary>
	public void Reset()
	{
		Count = string.Empty;
		iTween.Stop(gameObject);
		transform.rotation = Quaternion.identity;
	}
	/// <summary>
	/// Reads _sprBG without calling init, so it needs an earlier SetInfo or property access.
	/// </summary>
	public int height
	{
		get
		{
			return _sprBG.height;
		}
	}
	public int width
	{
		get
		{
			return _sprBG.width;
		}
	}

	public int ItemID
	{
		get
		{
			return _itemID;
		}
	}

    public int isPlus
    {
        get
        {
            init();
            return _isPlus;
        }
        set
        {
            init();
            _isPlus = value;
        }
    }

}
