/*
 * Runs the ranking screen: a row of buttons, one per open ranking board, and a list of cells for
 * the selected board. Start fetches the board and league tables and two business objects through
 * the channel, then registers CreatRankCells for the "get_ranking_data" data event. It builds the
 * buttons and asks the network for the board stored in activitybusiness.RankingIndex. Each time
 * that event fires, the cell list is rebuilt from activitybusiness.rankinglist for
 * currentrankindex, and the first rows and the last row get special styling. Clicking a button
 * changes currentrankindex and sends a new request, and the detail button opens a RankDetailPanel
 * for boards that have award tiers.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class RankMono : BaseMono {

	/// <summary>
	/// Must be set through SetChannel before Start runs; Start, the handlers and OnDestroy all use
	/// it.
	/// </summary>
	private CommandChannel channel;

	private GameObject btn_closeranking;
	private GameObject btn_detail;
	private GameObject rankbtngrid;
	private GameObject rankcellgrid;

	private ActivityBusinessObject activitybusiness;
	private Dictionary<int,RankingData> rankdata;
	private Dictionary<int,LeagueData> uniondata;
	private ItemBusinessObject itemBusiness;

	/// <summary>
	/// Board id currently shown; it keys rankdata and decides both the cell layout and whether the
	/// detail button is visible.
	/// </summary>
	private int currentrankindex;

	private void Start()
	{
		btn_closeranking = GetChild(self,"btn_closeranking");
		btn_detail = GetChild(self,"btn_detail");
		rankbtngrid = GetChild(self,"rankbtngrid");
		rankcellgrid = GetChild(self,"rankcellgrid");

		rankdata = channel.PostCommand("getSystemDataList",new object[]{52})as Dictionary<int,RankingData>;
		uniondata = channel.PostCommand("getSystemDataList",new object[]{31}) as Dictionary<int,LeagueData>;

		itemBusiness = channel.PostCommand("getBusiness",new object[]{"item"}) as ItemBusinessObject;
		activitybusiness = channel.PostCommand("getBusiness",new object[]{"activity"}) as ActivityBusinessObject;

		// Hidden until a board with award tiers is loaded; CreatRankCells sets its visibility on
		// every refresh.
		btn_detail.SetActive(false);


		// Registered before the first request so its reply is caught; OnDestroy removes the same
		// handler.
		channel.AddDataListener("get_ranking_data",CreatRankCells);

		UIEventListener.Get(btn_closeranking).onClick = CloseRanking;
		UIEventListener.Get(btn_detail).onClick = ShowRankingDetail;

		CreatRankBtn();

		currentrankindex = activitybusiness.RankingIndex;
		channel.Net.HTTP_GET_RANKING(currentrankindex);


	}

	private void CreatRankBtn() //创建排行榜切换按钮
	{
		// Each open board id becomes a button and must be a key of rankdata. The id is stored on
		// the button's UI data so SelectRankBtn can read it back.
		foreach(int btnindex in activitybusiness.openranklist) {
			GameObject rankbtn = AddChild(rankbtngrid,"RankBtnItem");
			GetUIData(rankbtn).data = btnindex;

			RankingData rankdat = rankdata[btnindex];

			GetChildComponent<UILabel>(rankbtn,"lbl_firstlane").text = rankdat.name1;
			GetChildComponent<UILabel>(rankbtn,"lbl_secondlane").text = rankdat.name2;
			GetChildComponent<UISprite>(rankbtn,"spr_btnicon").spriteName = rankdat.icon;

			UIEventListener.Get(rankbtn).onClick = SelectRankBtn;

		}

		rankbtngrid.GetComponent<UIGrid>().Reposition();


	}

	/// <summary>
	/// Called through the data listener. It ignores value and reads the rows from
	/// activitybusiness.rankinglist, so that list must already hold the reply for currentrankindex.
	/// It returns null only because the listener signature needs a return value.
	/// </summary>
	private object CreatRankCells(object[] value)  //创建排行榜cell
	{
		// These four ids are the ones for which RankDetailMono.SetAwardTopic has text.
		if (currentrankindex == 801 || currentrankindex == 802
			|| currentrankindex == 803 || currentrankindex == 6) {
			btn_detail.SetActive(true);
		} else {

			btn_detail.SetActive(false);
		}

		GetChildComponent<UILabel>(self,"lbl_ranktips").text = rankdata[currentrankindex].tips;

		// Old cells are removed first, because RankSepcialCells treats child positions as ranks
		// and leftover cells would shift them.
		ClearTable();
		// Puts the scroll panel back to a fixed position with zero clip offset, so each rebuilt
		// list starts from the same scroll point whatever the user scrolled before.
		rankcellgrid.transform.parent.localPosition = new Vector3 (-330f,122f);
		rankcellgrid.transform.parent.gameObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;

		foreach(ProtoRanking protorank in activitybusiness.rankinglist)
		{
			GameObject rankcell = AddChild(rankcellgrid,"RankCellItem");

			GetChildComponent<UILabel>(rankcell,"lbl_rank").text = protorank.Rank.ToString();

			UITexture girltex = GetChildComponent<UITexture>(rankcell,"tex_girl");
			// The head icon name is built from the girl id; for example, GirlId 5 gives
			// "Icon_Head_AG05".
			string girlicon = "Icon_Head_AG0" + protorank.GirlId;

			// The board id picks the layout: type1 shows a head icon with one name label, while
			// type2 shows three text fields and sets no icon. Cases 3 to 5 are identical, as are
			// cases 801 to 803. An id with no case leaves the prefab's defaults.
			switch(currentrankindex)
			{
			case 1:
				GetChild(rankcell,"type1").SetActive(true);
				GetChild(rankcell,"type2").SetActive(false);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("战斗力");
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_username1").text = protorank.Name;
				channel.PostCommand("setUITexture",new object[]{girltex,girlicon});
				break;
			case 2:
				GetChild(rankcell,"type1").SetActive(true);
				GetChild(rankcell,"type2").SetActive(false);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("装备数量");
				// Shown as the entry's count over itemBusiness.totleequipnum, for example
				// "40/120".
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = protorank.Prop1+"/"+itemBusiness.totleequipnum;
				GetChildComponent<UILabel>(rankcell,"lbl_username1").text = protorank.Name;
				channel.PostCommand("setUITexture",new object[]{girltex,girlicon});
				break;
			case 3:
				GetChild(rankcell,"type1").SetActive(false);
				GetChild(rankcell,"type2").SetActive(true);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("好感度")+"LV."+protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = GameTools.ToLanguage("到达时间")+protorank.Prop2;
				GetChildComponent<UILabel>(rankcell,"lbl_propone").text = protorank.Name;
				GetChildComponent<UILabel>(rankcell,"lbl_proptwo").text = string.Empty;
				GetChildComponent<UILabel>(rankcell,"lbl_propthree").text = string.Empty;
				break;
			case 4:
				GetChild(rankcell,"type1").SetActive(false);
				GetChild(rankcell,"type2").SetActive(true);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("好感度")+"LV."+protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = GameTools.ToLanguage("到达时间")+protorank.Prop2;
				GetChildComponent<UILabel>(rankcell,"lbl_propone").text = protorank.Name;
				GetChildComponent<UILabel>(rankcell,"lbl_proptwo").text = string.Empty;
				GetChildComponent<UILabel>(rankcell,"lbl_propthree").text = string.Empty;
				break;
			case 5:
				GetChild(rankcell,"type1").SetActive(false);
				GetChild(rankcell,"type2").SetActive(true);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("好感度")+"LV."+protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = GameTools.ToLanguage("到达时间")+protorank.Prop2;
				GetChildComponent<UILabel>(rankcell,"lbl_propone").text = protorank.Name;
				GetChildComponent<UILabel>(rankcell,"lbl_proptwo").text = string.Empty;
				GetChildComponent<UILabel>(rankcell,"lbl_propthree").text = string.Empty;
				break;
			case 6:
				GetChild(rankcell,"type1").SetActive(true);
				GetChild(rankcell,"type2").SetActive(false);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("赠送礼物");
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_username1").text = protorank.Name;
				channel.PostCommand("setUITexture",new object[]{girltex,girlicon});
				break;
			case 7:
				GetChild(rankcell,"type1").SetActive(false);
				GetChild(rankcell,"type2").SetActive(true);
				// Member count over the league's memberLimit, found by parsing Prop4 as a key of
				// uniondata. For example, Prop2 "12" with a league whose limit is 30 gives
				// "12/30"; an empty Prop4 leaves the label blank.
				string count = string.Empty;
				if(!string.IsNullOrEmpty(protorank.Prop4)){
					count = protorank.Prop2 +"/"+ uniondata[int.Parse(protorank.Prop4)].memberLimit;
				}
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = count;
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_propone").text = protorank.Name;
				GetChildComponent<UILabel>(rankcell,"lbl_proptwo").text = protorank.Prop3;
				GetChildComponent<UILabel>(rankcell,"lbl_propthree").text = protorank.Prop4;
				break;
			case 801:
				GetChild(rankcell,"type1").SetActive(true);
				GetChild(rankcell,"type2").SetActive(false);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("攻略进度");
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_username1").text = protorank.Name;
				channel.PostCommand("setUITexture",new object[]{girltex,girlicon});
				break;
			case 802:
				GetChild(rankcell,"type1").SetActive(true);
				GetChild(rankcell,"type2").SetActive(false);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("攻略进度");
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_username1").text = protorank.Name;
				channel.PostCommand("setUITexture",new object[]{girltex,girlicon});
				break;
			case 803:
				GetChild(rankcell,"type1").SetActive(true);
				GetChild(rankcell,"type2").SetActive(false);
				GetChildComponent<UILabel>(rankcell,"lbl_rankprop1").text = GameTools.ToLanguage("攻略进度");
				GetChildComponent<UILabel>(rankcell,"lbl_ranknum1").text = protorank.Prop1;
				GetChildComponent<UILabel>(rankcell,"lbl_username1").text = protorank.Name;
				channel.PostCommand("setUITexture",new object[]{girltex,girlicon});
				break;
		
			}
		}

		// Cells are laid out before the special styling is applied to them.
		rankcellgrid.GetComponent<UIGrid>().Reposition();

		RankSepcialCells();



		return null;
	}

	/// <summary>
	/// Treats the last child of the grid as the player's own row and the children before it as the
	/// top of the board in order. With five cells, indices 0 to 2 get the gold, silver and silver
	/// skins with badges 1 to 3. With three cells only indices 0 and 1 are styled, because the
	/// condition i &lt; childCount - 1 keeps the loop off the last row.
	/// </summary>
	private void RankSepcialCells()  //前三名特殊cell的颜色显示设置
	{
		for(int i =0;i<3;i++)
		{
			if( i < rankcellgrid.transform.childCount -1)
			{
				GameObject rankcell =  rankcellgrid.transform.GetChild(i).gameObject;

				if(i == 0)
				{
					rankcell.GetComponent<UISprite>().spriteName = "rank_img_cellbggold";
					GetChildComponent<UISprite>(rankcell,"ranksli").spriteName = "rank_img_picgold";
					GetChild(rankcell,"spr_ace").SetActive(true);
					GetChildComponent<UISprite>(rankcell,"spr_ace").spriteName = "bg_rank_1";
				}
				else if(i==1)
				{
					rankcell.GetComponent<UISprite>().spriteName = "rank_img_cellbgsilver";
					GetChildComponent<UISprite>(rankcell,"ranksli").spriteName = "rank_img_picsilver";
					GetChild(rankcell,"spr_ace").SetActive(true);
					GetChildComponent<UISprite>(rankcell,"spr_ace").spriteName = "bg_rank_2";
				}
				else
				{
					rankcell.GetComponent<UISprite>().spriteName = "rank_img_cellbgsilver";
					GetChildComponent<UISprite>(rankcell,"ranksli").spriteName = "rank_img_picsilver";
					GetChild(rankcell,"spr_ace").SetActive(true);
					GetChildComponent<UISprite>(rankcell,"spr_ace").spriteName = "bg_rank_3";
				}
			}
			else
			{
				break;
			}

		}

		// The player's own row always gets the mine skin, and its badge comes from its rank text,
		// so rank "2" shows badge 2 even though this row sits at the end.
		GameObject rankcellmine = rankcellgrid.transform.GetChild(rankcellgrid.transform.childCount-1).gameObject;


		rankcellmine.GetComponent<UISprite>().spriteName = "rank_img_cellbgmine";
		GetChildComponent<UISprite>(rankcellmine,"ranksli").spriteName = "rank_img_picnorm";
		if(GetChildComponent<UILabel>(rankcellmine,"lbl_rank").text == "1")
		{
			GetChild(rankcellmine,"spr_ace").SetActive(true);
			GetChildComponent<UISprite>(rankcellmine,"spr_ace").spriteName = "bg_rank_1";
		}
		else if(GetChildComponent<UILabel>(rankcellmine,"lbl_rank").text == "2")
		{
			GetChild(rankcellmine,"spr_ace").SetActive(true);
			GetChildComponent<UISprite>(rankcellmine,"spr_ace").spriteName = "bg_rank_2";
		}
		else if(GetChildComponent<UILabel>(rankcellmine,"lbl_rank").text == "3")
		{
			GetChild(rankcellmine,"spr_ace").SetActive(true);
			GetChildComponent<UISprite>(rankcellmine,"spr_ace").spriteName = "bg_rank_3";
		}
		else if(GetChildComponent<UILabel>(rankcellmine,"lbl_rank").text == "0")
		{
			// Rank text "0" is replaced with localized text, and the badge is hidden.
			GetChildComponent<UILabel>(rankcellmine,"lbl_rank").text = GameTools.ToLanguage("未上榜");
			GetChild(rankcellmine,"spr_ace").SetActive(false);
		}
		else
		{
			GetChild(rankcellmine,"spr_ace").SetActive(false);
		}
	}

	/// <summary>
	/// Highlights only the clicked button by setting every button to green and then the clicked one
	/// to yellow. The cells are not rebuilt here; that waits for the get_ranking_data event that
	/// answers the request below.
	/// </summary>
	private void SelectRankBtn(GameObject btn)  //排行榜对象切换点击事件
	{
		for(int i=0;i<rankbtngrid.transform.childCount;i++)
		{

			rankbtngrid.transform.GetChild(i).gameObject.GetComponent<UISprite>().spriteName = "friend_title_green";
		}

		btn.GetComponent<UISprite>().spriteName = "friend_title_yellow";

		currentrankindex = (int)GetUIData(btn).data;

		channel.Net.HTTP_GET_RANKING(currentrankindex);
	}


	private void ClearTable() //清除排行榜的cell信息
	{
		// The loop ends only if each Destroy call takes the first child out of the grid's children
		// at once; otherwise childCount would never drop.
		while(rankcellgrid.transform.childCount > 0)
		{
			NGUITools.Destroy(rankcellgrid.transform.GetChild(0));
		}
	}

	public void SetChannel(CommandChannel _channel)
	{
		channel = _channel;
	}

	private void CloseRanking(GameObject btn)
	{
		// Closing goes through the module system by id instead of destroying this object directly.
		channel.PostCommand("moduleRemove",new object[]{ModuleConst.MODULE_RANK});
	}

	private void ShowRankingDetail(GameObject btn)
	{
		// The detail panel is created as a child of this screen; currentrank and the channel are
		// set below, before Unity calls its Start.
		GameObject rankdetail = AddChild(self,"RankDetailPanel");

		RankDetailMono rankdetailmono =  rankdetail.AddComponent<RankDetailMono>();

		rankdetailmono.currentrank = currentrankindex;

		rankdetailmono.SetChannel(channel);
	}

	void OnDestroy()
	{
		// Detaches the handler so later replies do not call into this destroyed screen; it relies
		// on channel still being set.
		channel.RemoveDataListener("get_ranking_data",CreatRankCells);
	}
}
