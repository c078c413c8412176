/*
 * Plays an item reveal. The title is built from an optional rare prefix, an optional new marker, a
 * category label and an obtained suffix. The item scales in with a bounce over AnimTime, and then
 * the object deactivates and calls OnFinish.
 */
using System.Text;
using UnityEngine;

public class GetLevel4Item : MonoBehaviour {

	public const float AnimTime = 1f;
	GameObject _item;
	ItemViewer _viewer;
	public delegate void DeleFinish();
	public DeleFinish OnFinish;
	UILabel _title;

	public void Init(){
		if(_item == null){
			_item = gameObject.transform.FindChild("Item").gameObject;
			_title = _item.transform.FindChild("Title").GetComponent<UILabel>();
			_viewer = _item.transform.FindChild("item").gameObject.GetComponent<ItemViewer>();
		}	
	}

    /// <summary>
    /// 显示获得物品的效果
    /// </summary>
    /// <param name="info"></param>
	public void Show(ItemInfo info){
		Init();
		StringBuilder titleSb = new StringBuilder();
		// The rare prefix appears for star level 4 and above, the same threshold GetMultiItem uses
		// for Shine.
		if(info.StarLevel >= 4){
			titleSb.Append(GameTools.ToLanguage("稀有"));
		}
		if(info.IsNew)
			titleSb.Append(GameTools.ToLanguage("新"));
		// The category comes from the millions digit of the ID. For example, 2001005 / 1000000 =
		// 2, which selects case 2. A quotient outside 1 to 4 adds no category text.
		int type = info.ID/1000000;
		switch (type)
		{
			case 1:
				titleSb.Append(GameTools.ToLanguage("武器"));
				break;
			case 2:
				titleSb.Append(GameTools.ToLanguage("机甲"));
				break;
			case 3:
				titleSb.Append(GameTools.ToLanguage("挂载"));
				break;
			case 4:
				titleSb.Append(GameTools.ToLanguage("道具"));
				break;
		}
		titleSb.Append(GameTools.ToLanguage("获得"));
		_title.text = titleSb.ToString();

		info.SetSprite(_viewer.Icon,0);
		_viewer.Name = info.Name;
		_viewer.Level = info.StarLevel;
        _viewer.isPlus = info.isPlus;

		_viewer.Shine = true;

		_item.transform.localScale = Vector3.zero;
		iTween.ScaleTo(_item, iTween.Hash("scale",Vector3.one,"easetype",iTween.EaseType.easeOutBounce,"time", AnimTime,
				"oncomplete","AfterAnim","oncompletetarget",gameObject));
	}

	/// <summary>
	/// Called by iTween when the scale-in finishes. It hides this object before calling OnFinish,
	/// so the callback can open another view.
	/// </summary>
	public void AfterAnim(){
		gameObject.SetActive(false);
		if (OnFinish != null)
		{
			OnFinish();
		}
	}
	
}
