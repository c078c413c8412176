/*
 * Shows the items in the viewItem business object's viewItemsList one after another. Start picks a
 * compact layout for a single item or a grid layout otherwise, then begins after one second.
 * ShowDorpList and ShowDropItem alternate: some items first open a BreakThough panel that calls
 * ShowDropItem back, others play a sound and are shown at once. ShowDropItem adds a TreaItem,
 * advances dropIndex and calls ShowDorpList again after 0.3 seconds. When the list is done, the
 * quit button appears and destroys the panel. SetChannel must run before Start.
 */
using RalriBex.ArmorGirl.Protocol;
using System.Collections.Generic;
using UnityEngine;
public class TreasureMono : BaseMono  
{
	private CommandChannel channel;
	private List<ProtoViewItem> dropList;
	/// <summary>
	/// Index of the next item to show; only ShowDropItem advances it.
	/// </summary>
	private int dropIndex = 0;

	private UISprite tresurebg;
	private GameObject grid;
	private GameObject btn_quit;
	private GameObject lbl_tresuretopic;
	void Start() 
	{
		grid 		 	= GetChild ( self , "grid_roll" );
		btn_quit 		= GetChild ( self , "btn_rollfinish" );
		lbl_tresuretopic = GetChild (self, "lbl_tresuretopic");

		tresurebg = this.GetChildComponent<UISprite> (self, "tresurebg");

		ViewItemBusinessObject item = channel.PostCommand ("getBusiness", "viewItem") as ViewItemBusinessObject;
		dropList = item.viewItemsList;

		// The quit button stays hidden until every item has been shown.
		btn_quit.SetActive (false);
		// A single item gets a smaller background and a centred grid, and the title and button
		// positions move to match.
		if (dropList.Count == 1)
		{
			grid.transform.localPosition = new Vector3 (0f, 35f);
			tresurebg.transform.localScale = new Vector3 (0.4f, 0.8f);
			lbl_tresuretopic.transform.localPosition = new Vector3 (0f, 163f);
			btn_quit.transform.localPosition = new Vector3 (0f, -145f);
		}
		else
		{
			grid.transform.localPosition = new Vector3 (-220f, 100f);
			tresurebg.transform.localScale = Vector3.one;
			lbl_tresuretopic.transform.localPosition = new Vector3 (0f, 197f);
			btn_quit.transform.localPosition = new Vector3 (0f, -172f);
		}
		TimerUtil.SetTimeout (ShowDorpList, 1f);
	}

	private void ShowDorpList()
	{
		// Shows the item at dropIndex while one remains; once dropIndex reaches Count, the end
		// branch shows the quit button.
		if (dropList.Count > dropIndex) {
			ProtoViewItem tempItem = dropList [dropIndex];
			// Types 30 and 45 never use the BreakThough panel; other types use it when new or when
			// RankLev is above 0. The panel calls ShowDropItem when done, which keeps the chain
			// going.
			if( Util.GetExcelType(tempItem.id) != 30 && Util.GetExcelType(tempItem.id) != 45 && ( tempItem.isNew == 1 || tempItem.RankLev > 0 ) )
			{
				GameObject breakThoughPanel = AddChild (gameObject ,"BreakThough");
				breakThoughPanel.AddComponent<BreakThoughMono> ().InitView (channel ,  tempItem.id , tempItem.num , tempItem.isNew == 1 , tempItem.RankLev , ShowDropItem);
			}
			else
			{
				SoundManager.PlaySound (4123 , null , 1f);
				ShowDropItem();
			}
		} else {
			btn_quit.SetActive (true);
			iTween.ScaleFrom ( btn_quit , new Vector3(0.5f,0.5f) , 0.5f ); 
			UIEventListener.Get (btn_quit).onClick = CloseCurrentShow;
			btn_quit.SetActive(true);
		}
	}

	private void CloseCurrentShow(GameObject go)
	{
		NGUITools.Destroy (gameObject);
	}

	private void ShowDropItem()
	{
		// dropIndex is advanced only after the item is added, so the next ShowDorpList call sees
		// the following item.
		ProtoViewItem tempItem = dropList [dropIndex];
		GameObject itemPanel = AddChild ( grid , "TreaItem");
		InitGoods (itemPanel , tempItem.id , tempItem.num);
		grid.GetComponent<UIGrid> ().Reposition ();
		iTween.ScaleFrom ( itemPanel , new Vector3(2f,2f,2f) , 0.2f ); 
		dropIndex++;
		// Invoke finds the method by name, so the string must match ShowDorpList.
		Invoke ("ShowDorpList" , 0.3f);
	}

	private void InitGoods(GameObject item, int _goodsID, int _goodsNum)
	{
		// The record type comes from the id. Types 74, 47, 1 and 45 are cast to their record
		// classes and any other type is cast to ItemData, so getSystemData must return that class.
		int constType = Util.GetExcelType (_goodsID);
		object obj = channel.PostCommand ("getSystemData", constType, _goodsID);
		string icon;
		string name;
		int level;
		int plusData = 0;
		GameObject bgTexture = GetChild (item, "img_treas");
		// The tip shows the id that the switch below stores on this texture.
		UIEventListener.Get (bgTexture).onClick = ShowTips;
		switch (constType) {
		case 74:
			WeaponData weaponData = (WeaponData)obj;
			icon = weaponData.thumbIconID;
			name = weaponData.name;
			level = weaponData.starLevel;
			plusData = weaponData.additionLevel;
			GetUIData (bgTexture).data = weaponData.id;
			break;
		case 47:
			OutfitData outfitData = (OutfitData)obj;
			icon = outfitData.thumbIconID;
			name = outfitData.name;
			level = outfitData.starLevel;
			plusData = outfitData.additionLevel;
			GetUIData (bgTexture).data = outfitData.id;
			break;
		case 1:
			AddonsData addonsData = (AddonsData)obj;
			icon = addonsData.thumbIconID;
			name = addonsData.name;
			level = addonsData.starLevel;
			plusData = addonsData.additionLevel;
			GetUIData (bgTexture).data = addonsData.id;
			break;
		case 45:
			NewslotData newslotData = (NewslotData)obj;
			icon = newslotData.icon;
			name = newslotData.name;
			level = newslotData.starLevel;
			GetUIData (bgTexture).data = newslotData.id;
			break;
		default:
			ItemData itemData = (ItemData)obj;
			icon = itemData.icon;
			name = itemData.name;
			level = itemData.starLevel;
			GetUIData (bgTexture).data = itemData.id;
			break;
		}
		InitTreasureItem (item, icon, level, _goodsNum, constType, plusData,name);
	}

	private void InitTreasureItem(GameObject _goods , string _iconID , int _starLevel , int _goodsNum , int _fileConstType ,int _isPlus = 0 , string _treasname = "")
	{
		// Border sprites follow star levels 5, 4, 3 and 2, and any other value uses the D set.
		// _isPlus 0 picks the plain star sprite and 1 the one ending in 1, while other values
		// leave the sprites as they are. Type 30 never shows the star sprite.
		UISprite itemBg = this.GetChildComponent<UISprite> ( _goods, "trea_bg");
		UISprite starLevel = this.GetChildComponent<UISprite> (_goods, "trea_starLevel");
		UISprite itemFrame = this.GetChildComponent<UISprite> (_goods, "trea_frame");
		UITexture iconTex = this.GetChildComponent<UITexture> (_goods, "img_treas");
		if (_isPlus == 0) {
			switch (_starLevel) {
			case 5:
				itemBg.spriteName = "icon_borderS3";
				itemFrame.spriteName = "icon_borderS2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderS";
				}
				break;
			case 4:
				itemBg.spriteName = "icon_borderA3";
				itemFrame.spriteName = "icon_borderA2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderA";
				}
				break;
			case 3:
				itemBg.spriteName = "icon_borderB3";
				itemFrame.spriteName = "icon_borderB2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderB";
				}
				break;
			case 2:
				itemBg.spriteName = "icon_borderC3";
				itemFrame.spriteName = "icon_borderC2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderC";
				}
				break;
			default:
				itemBg.spriteName = "icon_borderD3";
				itemFrame.spriteName = "icon_borderD2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderD";
				}
				break;
			}
		}
		if (_isPlus == 1) {
			switch (_starLevel) {
			case 5:
				itemBg.spriteName = "icon_borderS3";
				itemFrame.spriteName = "icon_borderS2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderS1";
				}
				break;
			case 4:
				itemBg.spriteName = "icon_borderA3";
				itemFrame.spriteName = "icon_borderA2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderA1";
				}
				break;
			case 3:
				itemBg.spriteName = "icon_borderB3";
				itemFrame.spriteName = "icon_borderB2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderB1";
				}
				break;
			case 2:
				itemBg.spriteName = "icon_borderC3";
				itemFrame.spriteName = "icon_borderC2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderC1";
				}
				break;
			default:
				itemBg.spriteName = "icon_borderD3";
				itemFrame.spriteName = "icon_borderD2";
				if (_fileConstType != 30) {
					NGUITools.SetActive (starLevel.gameObject, true);
					starLevel.spriteName = "icon_borderD1";
				}
				break;
			}
		}
		// Counts of 1 or less show no number. From 10000 up, the count is shown in ten-thousands
		// with integer division, e.g. 25000 shows 2 followed by the localized unit text.
		if (_goodsNum > 1) {
			UILabel itemNum = this.GetChildComponent<UILabel> (_goods, "lbl_treaNum");
			NGUITools.SetActive (itemNum.gameObject, true);
			if (_goodsNum < 10000) {
				itemNum.text = _goodsNum.ToString ();
			}else{
				itemNum.text = _goodsNum / 10000 + GameTools.ToLanguage("万");
			}
		}
		// The name label appears only when a name was passed.
		if (!string.IsNullOrEmpty (_treasname)) {
			UILabel itemname = this.GetChildComponent<UILabel> (_goods, "lbl_treaname");
			NGUITools.SetActive (itemname.gameObject, true);
			itemname.text = _treasname;
		}
		SetUITexture (iconTex, _iconID, 1f);
	}

	private void ShowTips( GameObject go )
	{
		// Plays the click sound and asks the item viewer to show the tip for the id stored on the
		// clicked texture.
		SoundManager.PlaySound (4132 , null , 1f );
		ItemViewer.Channel.PostCommand ("ShowItemTip", (int)GetUIData (go).data, false);
	}

	public void SetChannel(CommandChannel _channel)
	{
		channel = _channel;
	}
}
