/*
 * Builds a grid of girl icons from a dictionary of girl items and locks or unlocks each icon.
 * InitItemList creates icons through AddAGIconList, then OpenIconCollider re-applies the lock
 * state from an id list, and finally the grid is repositioned. Created icons are kept in
 * AGIconList, which GetIconItemList returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class AGScrollView : BaseMono {
	public UIGrid AGIconGrid;
	private List<AGIconItem> AGIconList = new List<AGIconItem>();

	/// <summary>
	/// Spawns one icon, pre-selects its toggle if it matches the current battle girl, and locks it
	/// unless equip state is 1, showing the unlock text.
	/// </summary>
	public void AddAGIconList(EquipSettingModule.GirlItem pGirlItem,int i_NowBattleGirl)
	{
		GameObject item = AddChild(AGIconGrid.gameObject,"AGIconItem");
		AGIconItem aGIconItem = item.GetComponent<AGIconItem>();
		aGIconItem.GirlId = pGirlItem.i_GirlId;

		if(aGIconItem.GirlId ==i_NowBattleGirl)
		{
			aGIconItem.GetComponent<UIToggle>().value = true;
		}
		
		if(pGirlItem.i_GirlEquipState == 1)
		{
			aGIconItem.Shadow.SetActive(false);
			aGIconItem.GetComponent<BoxCollider>().enabled = true;
			aGIconItem.TitleLockLabel.gameObject.SetActive(false);
		}
		else{
			aGIconItem.Shadow.SetActive(true);
			aGIconItem.GetComponent<BoxCollider>().enabled = false;
			aGIconItem.TitleLockLabel.gameObject.SetActive(true);
			aGIconItem.TitleLockLabel.text = pGirlItem.s_GirlGetSetpContant;
		}
		
		SetUITexture(aGIconItem.AGIconTexture,pGirlItem.s_GirlHeadIcon,0.0f);
		
		AGIconList.Add(aGIconItem);
	 
	}

 
	public void InitItemList(Dictionary<int,EquipSettingModule.GirlItem> pGirlItemList,int i_NowBattleGirl,List<int> girlsIdList)
	{
		foreach(KeyValuePair<int,EquipSettingModule.GirlItem> v in pGirlItemList)
		{
			// Adds only while the dictionary outnumbers existing icons, so a repeat call with the
			// same 3 items adds nothing after the first three.
			if( pGirlItemList.Count > AGIconList.Count)
			{
				this.AddAGIconList(v.Value,i_NowBattleGirl);
				
			}
		}

		// Runs after creation so the id list overrides equip-state locking; the lock text set
		// earlier stays on the label.
		this.OpenIconCollider(girlsIdList);

		AGIconGrid.Reposition();
	}
	
	public void SetItemState()
	{}

  
 
	public void OpenIconCollider(List<int> girlsIdList)
	{
		for(int i= 0; i < AGIconList.Count;i++)
		{
			// Unlocks the icons whose girl id appears in girlsIdList.
			if (girlsIdList.Contains(AGIconList[i].GirlId))
            {
				AGIconList[i].gameObject.GetComponent<BoxCollider>().enabled = true; 
				AGIconList[i].Shadow.SetActive(false);
				AGIconList[i].GetComponent<BoxCollider>().enabled = true;
				AGIconList[i].TitleLockLabel.gameObject.SetActive(false);
			}
			else
			{
				AGIconList[i].gameObject.GetComponent<BoxCollider>().enabled = false;
				AGIconList[i].Shadow.SetActive(true);
				AGIconList[i].TitleLockLabel.gameObject.SetActive(true);
			}
			
		}
	}



	public void CloseAllIconCollider()
	{
		for(int i= 0; i < AGIconList.Count;i++)
		{
		}
	}
	public void OpenAllIconCollider()
	{
		for(int i= 0; i < AGIconList.Count;i++)
		{
		}
	}
	public List<AGIconItem> GetIconItemList(){
		return AGIconList;
	}

 
}
