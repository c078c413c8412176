/*
 * Fills NGUI widgets from plain info objects: a gift entry, a text line that can be grayed, and a
 * level progress bar. Each Init reads its info field, so that field must be assigned before Init
 * is called. The gift icon turns gray when a drag starts and white when it ends. At drag end it
 * passes its info and a world position to itemDragEndFun.
 */
using UnityEngine;
using System;

public class UIGiftItem : BaseMono {

	public UISprite LikeFlag;
	public UILabel ItemName;
	public UILabel ItemDes;
	public UITexture GiftSprite;
	public UILabel ItemCount;

	public GiftItemInfo giftItemInfo;

	public Action<GiftItemInfo, Vector3> itemDragEndFun;

	public UIGiftItem()
	{
		
	}

	public void Init()
	{
		ItemCount.text = "X" + giftItemInfo.itemCount;
		LikeFlag.gameObject.SetActive(giftItemInfo.isLike);
		ItemName.text = giftItemInfo.itemInfo.Name;
		ItemDes.text = giftItemInfo.itemInfo.descript;
		SetUITexture(GiftSprite, giftItemInfo.itemInfo.iconName, 0f);

		UIEventListener.Get(GiftSprite.gameObject).onDragStart = OnDragItem;

	}

	void OnDragItemEnd(GameObject obj)
	{
		GiftSprite.color = Color.white;
		Vector3 pos = obj.transform.position;
		itemDragEndFun(giftItemInfo, pos);

	}

	void OnDragItem(GameObject go)
	{
		GiftSprite.color = Color.gray;
		// Drag-end is hooked on the object under the touch at drag start, so the reported position
		// is that object's.
		UIEventListener.Get(UICamera.currentTouch.current).onDragEnd = OnDragItemEnd;
	}


}

public class PropertyItemInfo{
	public bool isGray = false;
	public string content;
}

public class UIPropertyItem : BaseMono {
	public UILabel Label;
	public PropertyItemInfo propertyInfo;

	public void Init()
	{
		// Only the gray case sets a color; otherwise the label keeps whatever color it already
		// has.
		if(propertyInfo.isGray)
			Label.color = Color.gray;
		
		Label.text = propertyInfo.content;
	}
}

public class RoomProgressBarInfo{
	public string iconName = string.Empty;
	public string levelTxt = string.Empty;
	public int totalValue = 100;
	public int currentValue = 50;
}

public class UIRoomProgressBar : BaseMono {
	public UILabel LevelTxt;
	public UILabel TxtProgress;
	public UISlider Slider;

	public RoomProgressBarInfo roomProgressBarInfo;

	public void Init()
	{
		LevelTxt.text = roomProgressBarInfo.levelTxt;
		TxtProgress.text = roomProgressBarInfo.currentValue + "/" + roomProgressBarInfo.totalValue;
		// Multiplying by 1.0f forces float division, so the defaults 50 and 100 give 0.5 instead
		// of integer 0.
		Slider.value = 1.0f * roomProgressBarInfo.currentValue / roomProgressBarInfo.totalValue;
	}
}
