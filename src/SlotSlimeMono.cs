/*
 * Drives the purification panel for one slot plugin. The caller must call SetChannel and assign
 * _currentslotproto before Start runs. Start binds widgets and buttons, listens for
 * refresh_slimeslot_panel, caches the slot list and business objects, then draws the panel.
 * ConfigSlimeInfo redraws from the current proto and recomputes isCanUp, which ShowUpItem can also
 * clear when a material is short. A refresh event swaps in a new proto and redraws, and OnDestroy
 * removes the listener.
 */
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// slot MONO脚本
/// </summary>
public class SlotSlimeMono : BaseMono
{
	CommandChannel channel;	
    public ProtoUserPlugin _currentslotproto = null;
	/// <summary>
	/// Slot rows keyed by item id, fetched once in Start. The current proto's ItemId must be a key,
	/// or the dictionary lookups throw KeyNotFoundException.
	/// </summary>
	private Dictionary<int, NewslotData> _slotdata = null;
    private NewslotData _currentslotdata = null;
	/// <summary>
	/// Reset to true at the start of each redraw. It is cleared at max level, when coin is short or
	/// when any material is short. DoSlime uses it only to decide whether the effect plays.
	/// </summary>
	private bool isCanUp = false;
	
	private ItemBusinessObject itemBusiness;
	private GameUserBusinessObject userbusiness;
	
	private GameObject eff;
	
	private GameObject btn_closeslime;
	private GameObject SlotItem;
	
	private UILabel lbl_beforeinfo;
	private UILabel lbl_afterinfo;
	private GameObject spr_addarrow;
	private GameObject matGrid;
	private UILabel lbl_needgold;
	private GameObject btn_slime;
	

	public void SetChannel(CommandChannel _channel)
	{
		channel = _channel;
	}
	
	void Start()
	{
		btn_closeslime = GetChild(self, "btn_closeslime");
		SlotItem = GetChild(self, "SlotItem");
		
		lbl_beforeinfo = GetChildComponent<UILabel>(self, "lbl_beforeinfo");
		lbl_afterinfo = GetChildComponent<UILabel>(self, "lbl_afterinfo");
		spr_addarrow = GetChild(self, "spr_addarrow");
		matGrid = GetChild(self, "matGrid");
		lbl_needgold = GetChildComponent<UILabel>(self, "lbl_needgold");
		btn_slime = GetChild(self, "btn_slime");
		eff = GetChild(self, "eff");
		
		UIEventListener.Get(btn_closeslime).onClick = CloseSlime;
		UIEventListener.Get(btn_slime).onClick = DoSlime;
		
		// Registered before the first draw and removed in OnDestroy, so refreshes are handled only
		// while this panel exists.
		channel.AddDataListener("refresh_slimeslot_panel",RefreshSlimeData);
        _slotdata = (Dictionary<int, NewslotData>)channel.PostCommand("getSystemDataList", 45);
		itemBusiness = channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
		userbusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        InitUI();
	}
	
	private void InitUI()
	{
		NGUITools.SetActive(eff,false);
        ConfigSlimeInfo();
	}
	
	private void ConfigSlimeInfo()
	{
		isCanUp = true;
        _currentslotdata = _slotdata[_currentslotproto.ItemId];
        ConfigSlotItemData(SlotItem);
        // purifyNeedgold is ';'-separated and purifyNeeditem is '|'-separated; both are indexed by
        // the current purify level.
        var goldarr = _currentslotdata.purifyNeedgold.Split(';');
        var itemarr = _currentslotdata.purifyNeeditem.Split('|');
        int maxlevel = _currentslotdata.maxrefineLevel;
        // At or above maxrefineLevel there is no next level. Only the current descriptions show,
        // the cost reads "0", materials are cleared and isCanUp is false.
        if (_currentslotproto.PurifyLevel >= maxlevel)
        {
            spr_addarrow.SetActive(false);
            isCanUp = false;
			
			string StringDesc = string.Empty;
			
			// Up to three ';'-separated description lists are indexed by PurifyLevel and joined
			// with ", ". For example, level 1 with "a;b" and "c;d" gives "b, d".
			if(!string.IsNullOrEmpty(_currentslotdata.purifydescript))
			{
				string[] tempArrayStr = _currentslotdata.purifydescript.Split(';');
				StringDesc += tempArrayStr[_currentslotproto.PurifyLevel];
			}
			
            if (!string.IsNullOrEmpty(_currentslotdata.purifydescript2))
            {
                string[] tempArrayStr = _currentslotdata.purifydescript2.Split(';');
                StringDesc = StringDesc + ", " + tempArrayStr[_currentslotproto.PurifyLevel];
            }
			
            if (!string.IsNullOrEmpty(_currentslotdata.purifydescript3))
            {
                string[] tempArrayStr = _currentslotdata.purifydescript3.Split(';');
                StringDesc = StringDesc + ", " + tempArrayStr[_currentslotproto.PurifyLevel];
            }
			
			lbl_beforeinfo.text = StringDesc;
			
            lbl_afterinfo.text = string.Empty;
            lbl_needgold.text = "0";
			ClearTable();
        }
        else
        {
            spr_addarrow.SetActive(true);
			
			string StringDescB = string.Empty;
			
			if(!string.IsNullOrEmpty(_currentslotdata.purifydescript))
			{
				string[] tempArrayStr = _currentslotdata.purifydescript.Split(';');
				StringDescB += tempArrayStr[_currentslotproto.PurifyLevel];
			}
            
			if (!string.IsNullOrEmpty(_currentslotdata.purifydescript2))
			{
				string[] tempArrayStr = _currentslotdata.purifydescript2.Split(';');
				StringDescB = StringDescB + ", " + tempArrayStr[_currentslotproto.PurifyLevel];
			}
			
			if (!string.IsNullOrEmpty(_currentslotdata.purifydescript3))
			{
				string[] tempArrayStr = _currentslotdata.purifydescript3.Split(';');
				StringDescB = StringDescB + ", " + tempArrayStr[_currentslotproto.PurifyLevel];
			}
			
            lbl_beforeinfo.text = StringDescB;
			
			StringDescB = string.Empty;
			
			// The after text reads the same lists at PurifyLevel + 1, so below max each list needs
			// an entry for the next level.
			if(!string.IsNullOrEmpty(_currentslotdata.purifydescript))
			{
				string[] tempArrayStr = _currentslotdata.purifydescript.Split(';');
				StringDescB += tempArrayStr[_currentslotproto.PurifyLevel + 1];
			}
            			
			if (!string.IsNullOrEmpty(_currentslotdata.purifydescript2))
			{
                string[] tempArrayStr = _currentslotdata.purifydescript2.Split(';');
                StringDescB = StringDescB + ", " + tempArrayStr[_currentslotproto.PurifyLevel + 1];
			}
			
			if (!string.IsNullOrEmpty(_currentslotdata.purifydescript3))
			{
				string[] tempArrayStr = _currentslotdata.purifydescript3.Split(';');
				StringDescB = StringDescB + ", " + tempArrayStr[_currentslotproto.PurifyLevel + 1];
			}
            
			lbl_afterinfo.text = StringDescB;
			
            // The cost for level L is goldarr[L]. With "100;200" at level 1 the label shows 200:
            // green if coin is at least 200, otherwise red, and isCanUp becomes false.
            if (userbusiness.gameUserProto.coin >= int.Parse(goldarr[_currentslotproto.PurifyLevel]))
            {
                lbl_needgold.text = goldarr[_currentslotproto.PurifyLevel];
                lbl_needgold.color = Color.green;
            }
            else
            {
                lbl_needgold.text = goldarr[_currentslotproto.PurifyLevel];
				lbl_needgold.color = Color.red;
                isCanUp = false;
            }

			// Runs last, after the coin check, so the material check can only clear isCanUp
			// further.
			ShowUpItem(itemarr[_currentslotproto.PurifyLevel]);
        }
	}
	
	/// <summary>
	/// value[0] must be a ProtoUserPlugin. The panel redraws from it using the table and business
	/// objects cached in Start.
	/// </summary>
	private object RefreshSlimeData(object[] value)
	{
        _currentslotproto = (ProtoUserPlugin)value[0];
        ConfigSlimeInfo();
        return null;
	}


    /// <summary>
    /// Lists only the non-zero attack, defence and hp stats and writes up to two of them into
    /// lbl_slotprop2 and lbl_slotprop3. lbl_slotprop1 shows the purify level. With three non-zero
    /// stats no branch matches, and both labels keep their earlier text.
    /// </summary>
    private void ConfigSlotItemData(GameObject item)
    {
        var attrs = new List<string>();
        UILabel attackType = GetChildComponent<UILabel>(item, "lbl_slotprop1");
        UILabel protect = GetChildComponent<UILabel>(item, "lbl_slotprop2");
        UILabel hp = GetChildComponent<UILabel>(item, "lbl_slotprop3");
        var _goodsItem = GetChild(item, "goodsItem");
		
        if (_currentslotdata.attack != 0)
        {
            attrs.Add(GameTools.ToLanguage("攻击") + ":" + _currentslotdata.attack);
        }
        if (_currentslotdata.defence != 0)
        {
            attrs.Add(GameTools.ToLanguage("防御") + ":" + _currentslotdata.defence);
        }

        if (_currentslotdata.hp != 0)
        {
            attrs.Add(GameTools.ToLanguage("血量") + ":" + _currentslotdata.hp);
        }
 
        if (attrs.Count == 2)
        {
            protect.text = attrs[0];
            hp.text = attrs[1];
        }
        else if (attrs.Count == 1)
        {
            protect.text = attrs[0];
            hp.text = string.Empty;
        }
        else if (attrs.Count == 0)
        {
            protect.text = string.Empty;
            hp.text = string.Empty;
        }

        attackType.text = GameTools.ToLanguage("升核等级") + "：" + _currentslotproto.PurifyLevel.ToString();
        if (_currentslotdata != null)
        {
            InitGoodsItem(_goodsItem, _currentslotdata.icon, _currentslotdata.starLevel, 0, 30, 0);
        }
        else
        {
            InitGoodsItem(_goodsItem, "goal_3", 1, 0, 30, 0);
        }
    }
	
	/// <summary>
	/// upstring holds ';'-separated "id,count" entries, so "1001,3;1002,5" adds two material cells
	/// needing 3 and 5. Each cell shows owned/needed, and turns red and clears isCanUp when the
	/// item is short or not owned.
	/// </summary>
	private void ShowUpItem(string upstring)
	{
		string[] itemarr = upstring.Split(';');
		ClearTable();
		foreach (string one in itemarr)
		{
			var tempItem = one.Split(',');
			ItemData itemdata = channel.PostCommand("getSystemData", 30, tempItem[0]) as ItemData;
			ProtoUserItem ownitem = itemBusiness.GetItemByID(itemdata.id);

			GameObject spr_item = AddChild(matGrid, "EquipUp_spr_item");
			InitGoodsItem(spr_item,itemdata.icon, itemdata.starLevel, 0, 30, 0);
			GameObject img_goods = GetChild(spr_item, "img_goods");
			// Stores the item id on the icon so ShowTips can read it back on click.
			GetUIData(img_goods).data = itemdata.id;
			UIEventListener.Get(img_goods).onClick = ShowTips;
			
			
			UILabel itemneednum = GetChildComponent<UILabel>(spr_item, "lbl_itemNum");
			
			if(ownitem != null)
			{
				if (ownitem.stackNum < int.Parse(tempItem[1]))
	            {
	                itemneednum.text = ownitem.stackNum + "/" + tempItem[1];
		            itemneednum.color = Color.red;
		            isCanUp = false;
	            }
	            else
	            {
	                itemneednum.text = ownitem.stackNum + "/" + tempItem[1];
		            itemneednum.color = Color.green;
	            }
			}
			else
			{
				itemneednum.text = "0" + "/" + tempItem[1];
		        itemneednum.color = Color.red;
		        isCanUp = false;
			}
		}
		matGrid.GetComponent<UIGrid>().Reposition();
	}
	
	private void ClearTable()
	{
		// The loop ends only when childCount reaches zero, so each Destroy call must detach child
		// 0 at once.
		while(matGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(matGrid.transform.GetChild(0));
		}	
	}
	
	private void ShowTips(GameObject go)
	{
        SoundManager.PlaySound(4132, null, 1.0f);
		// Reads the id stored by ShowUpItem and posts ShowItemTip through ItemViewer.Channel with
		// false as the second argument.
		ItemViewer.Channel.PostCommand("ShowItemTip", (int)GetUIData(go).data, false);
	}
	
	private void DoSlime(GameObject go)
	{
		// The request is sent whenever the level is below max, even when isCanUp is false; isCanUp
		// only decides whether the effect plays.
		if(_currentslotproto.PurifyLevel < _slotdata[_currentslotproto.ItemId].maxrefineLevel)
		{
			channel.Net.HTTP_PURIFY_PLUGIN(_currentslotproto.Id);
			if (isCanUp)
            {
                PlayEffectAni();
            }
		}
		else
		{
			Alert.Show(60030);
		}
	}

    private void PlayEffectAni()
    {
		// Deactivating first restarts the effect even if it is already active.
		NGUITools.SetActive(eff, false);
		NGUITools.SetActive(eff, true);
    }

    private void CloseSlime(GameObject go)
    {
        // Destroying the panel triggers OnDestroy, which removes the refresh listener.
        NGUITools.Destroy(this.gameObject);
    }
	
	void OnDestroy()
	{
        channel.RemoveDataListener("refresh_slimeslot_panel", RefreshSlimeData);
	}
}
