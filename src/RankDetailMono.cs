/*
 * Shows the reward tiers for one ranking activity in a popup. The caller adds the component, then
 * sets currentrank and the channel before Unity runs Start. Start looks up the child widgets,
 * loads the award table through the channel and keeps only the rows whose activeID equals
 * currentrank. It then builds one RankDetailItem per kept row. SetAwardTopic fills the heading
 * labels and description text for the activity ids it knows, and clicking spr_closedetail destroys
 * the whole panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankDetailMono : BaseMono {

	/// <summary>
	/// Activity id used both to filter award rows and to choose the heading text; it must be set
	/// before Start runs, because Start reads it only once.
	/// </summary>
	public int currentrank;

	private CommandChannel channel;

	/// <summary>
	/// Every award row of the table, keyed by int; GetCurrentRankingDetail filters it into
	/// rankdetail.
	/// </summary>
	private Dictionary<int,RankingawardData> rankawarddata;


	private GameObject spr_closedetail;
	private GameObject detailtable;
	private GameObject detailgrid;

	private UILabel lbl_uptext;
	private UILabel lbl_downtext;

	/// <summary>
	/// Rows for the current activity only, in the order they were found; ShowRankDetail builds one
	/// item per entry.
	/// </summary>
	private List<RankingawardData> rankdetail = new List<RankingawardData>();

	private void Start()
	{
		lbl_uptext = GetChildComponent<UILabel>(self,"lbl_uptext");
		lbl_downtext = GetChildComponent<UILabel>(self,"lbl_downtext");
		spr_closedetail = GetChild(self,"spr_closedetail");
		detailtable = GetChild(self,"detailtable");
		detailgrid = GetChild(self,"detailgrid");


		// Needs channel to be set already; RankMono calls SetChannel right after AddComponent,
		// which happens before Unity calls Start.
		rankawarddata = channel.PostCommand("getSystemDataList",new object[]{53}) as Dictionary<int,RankingawardData>;

		UIEventListener.Get(spr_closedetail).onClick = CloseRankingDetail;

		// Filtering must come before ShowRankDetail, which only walks rankdetail.
		GetCurrentRankingDetail();
		ShowRankDetail();
		SetAwardTopic();

	}

	private void ShowRankDetail()
	{
		foreach(RankingawardData rankdeta in rankdetail)
		{
			GameObject rankdetailitem = AddChild(detailgrid,"RankDetailItem");

			// Rank label format: min 5 and max 5 gives "5"; max -1 marks an open upper end, so min
			// 51 gives "51+"; min 4 with max 10 gives "4 - 10".
			if(rankdeta.minrank == rankdeta.maxrank)
			{
				GetChildComponent<UILabel>(rankdetailitem,"lbl_rankrange").text = rankdeta.minrank.ToString();
			}
			else if(rankdeta.maxrank == -1)
			{
				GetChildComponent<UILabel>(rankdetailitem,"lbl_rankrange").text = rankdeta.minrank+"+";
			}
			else
			{
				GetChildComponent<UILabel>(rankdetailitem,"lbl_rankrange").text = rankdeta.minrank+" - "+rankdeta.maxrank;

			}
			// rankingAward holds id,count pairs separated by semicolons. For example,
			// "1001,50;1002,3" splits into two pairs: the id before each comma picks an item whose
			// icon is shown, and the part after it becomes the label "x50".
			string[] reward = rankdeta.rankingAward.Split(';');

			// Two pairs or fewer take this branch; with a single pair the second icon and count
			// are hidden too, and the third icon and count are always hidden.
			if(reward.Length <=2)
			{
				string reward1 = reward[0];

				// Only the item id part is parsed as an int; the count is shown as text and never
				// parsed.
				ItemData itemdataone = channel.PostCommand("getSystemData",new object[]{30,int.Parse(reward1.Split(',')[0])}) as ItemData;
				channel.PostCommand("setUITexture",new object[]{GetChildComponent<UITexture>(rankdetailitem,"tex_oneicon"),itemdataone.icon});

				if(reward.Length > 1)
				{
					string reward2 = reward[1];
					ItemData itemdatatwo = channel.PostCommand("getSystemData",new object[]{30,int.Parse(reward2.Split(',')[0])}) as ItemData;
					channel.PostCommand("setUITexture",new object[]{GetChildComponent<UITexture>(rankdetailitem,"tex_twoicon"),itemdatatwo.icon});
					GetChildComponent<UILabel>(rankdetailitem,"lbl_twonum").text = "x"+reward2.Split(',')[1];
				}
				else
				{
					GetChild(rankdetailitem,"lbl_twonum").SetActive(false);
					GetChild(rankdetailitem,"tex_twoicon").SetActive(false);
				}

				GetChildComponent<UILabel>(rankdetailitem,"lbl_onenum").text = "x"+reward1.Split(',')[1];

				GetChild(rankdetailitem,"lbl_threenum").SetActive(false);
				GetChild(rankdetailitem,"tex_threeicon").SetActive(false);

			}
			else
			{
				// Three or more pairs fill all three slots; any pair after the third is not shown.
				string reward1 = reward[0];
				string reward2 = reward[1];
				string reward3 = reward[2];

				ItemData itemdataone = channel.PostCommand("getSystemData",new object[]{30,int.Parse(reward1.Split(',')[0])}) as ItemData;
				channel.PostCommand("setUITexture",new object[]{GetChildComponent<UITexture>(rankdetailitem,"tex_oneicon"),itemdataone.icon});

				ItemData itemdatatwo = channel.PostCommand("getSystemData",new object[]{30,int.Parse(reward2.Split(',')[0])}) as ItemData;
				channel.PostCommand("setUITexture",new object[]{GetChildComponent<UITexture>(rankdetailitem,"tex_twoicon"),itemdatatwo.icon});

				ItemData itemdatathree = channel.PostCommand("getSystemData",new object[]{30,int.Parse(reward3.Split(',')[0])}) as ItemData;
				channel.PostCommand("setUITexture",new object[]{GetChildComponent<UITexture>(rankdetailitem,"tex_threeicon"),itemdatathree.icon});

				GetChildComponent<UILabel>(rankdetailitem,"lbl_onenum").text = "x"+reward1.Split(',')[1];
				GetChildComponent<UILabel>(rankdetailitem,"lbl_twonum").text = "x"+reward2.Split(',')[1];
				GetChildComponent<UILabel>(rankdetailitem,"lbl_threenum").text = "x"+reward3.Split(',')[1];

			}


		}

		// The grid is repositioned first so its children are placed before the table lays itself
		// out around the grid.
		detailgrid.GetComponent<UIGrid>().Reposition();
		detailtable.GetComponent<UITable>().Reposition();
	}

	private void GetCurrentRankingDetail() //读取当前界面排名活动类型对应的可能奖励档位数量
	{
		// Cleared first so a second call replaces the rows instead of appending to them.
		rankdetail.Clear();

		// Rows come in dictionary enumeration order, not sorted by rank.
		foreach(RankingawardData rankawarddat in rankawarddata.Values)
		{
			if(rankawarddat.activeID == currentrank)
			{
				rankdetail.Add(rankawarddat);
			}
		}
	}

	private void SetAwardTopic()  //排名界面勋活动介绍文本设置
	{


		// Only activity ids 6, 801, 802 and 803 set text here, and any other id leaves the
		// prefab's labels as they are. These are the same ids for which RankMono shows the detail
		// button.
		switch(currentrank)
		{


		case 6:
			GetChildComponent<UILabel>(self,"lbl_rank").text = GameTools.ToLanguage("排名");
			GetChildComponent<UILabel>(self,"lbl_wrd1").text = GameTools.ToLanguage("钻石");
			GetChildComponent<UILabel>(self,"lbl_wrd2").text = GameTools.ToLanguage("金币");
			GetChildComponent<UILabel>(self,"lbl_wrd3").text = string.Empty;
			ErrorcodeData bosstipsup = (ioo.fileDataManager.GetSystemData(20,60074) as ErrorcodeData);
			ErrorcodeData bosstipsdown = (ioo.fileDataManager.GetSystemData(20,60075) as ErrorcodeData);
			// The stored text marks line breaks with the two characters "/n", which are swapped
			// for the platform newline.
			lbl_uptext.text = bosstipsup.content;
			lbl_uptext.text = lbl_uptext.text.Replace("/n",System.Environment.NewLine);
			lbl_downtext.text = bosstipsdown.content;
			lbl_downtext.text = lbl_downtext.text.Replace("/n",System.Environment.NewLine);
			break;
		// 801, 802 and 803 share the same labels and the same pair of text entries.
		case 801:
			GetChildComponent<UILabel>(self,"lbl_rank").text = GameTools.ToLanguage("排名");
			GetChildComponent<UILabel>(self,"lbl_wrd1").text = GameTools.ToLanguage("钻石");
			GetChildComponent<UILabel>(self,"lbl_wrd2").text = GameTools.ToLanguage("功勋");
			GetChildComponent<UILabel>(self,"lbl_wrd3").text = GameTools.ToLanguage("物资");
			ErrorcodeData backGirlup = (ioo.fileDataManager.GetSystemData(20,60076) as ErrorcodeData);
			ErrorcodeData backGirldown = (ioo.fileDataManager.GetSystemData(20,60077) as ErrorcodeData);
			lbl_uptext.text = backGirlup.content;
			lbl_uptext.text = lbl_uptext.text.Replace("/n",System.Environment.NewLine);
			lbl_downtext.text = backGirldown.content;
			lbl_downtext.text = lbl_downtext.text.Replace("/n",System.Environment.NewLine);
			break;
		case 802:
			GetChildComponent<UILabel>(self,"lbl_rank").text = GameTools.ToLanguage("排名");
			GetChildComponent<UILabel>(self,"lbl_wrd1").text = GameTools.ToLanguage("钻石");
			GetChildComponent<UILabel>(self,"lbl_wrd2").text = GameTools.ToLanguage("功勋");
			GetChildComponent<UILabel>(self,"lbl_wrd3").text = GameTools.ToLanguage("物资");
			ErrorcodeData backGirlup2 = (ioo.fileDataManager.GetSystemData(20,60076) as ErrorcodeData);
			ErrorcodeData backGirldown2 = (ioo.fileDataManager.GetSystemData(20,60077) as ErrorcodeData);
			lbl_uptext.text = backGirlup2.content;
			lbl_uptext.text = lbl_uptext.text.Replace("/n",System.Environment.NewLine);
			lbl_downtext.text = backGirldown2.content;
			lbl_downtext.text = lbl_downtext.text.Replace("/n",System.Environment.NewLine);
			break;
		case 803:
			GetChildComponent<UILabel>(self,"lbl_rank").text = GameTools.ToLanguage("排名");
			GetChildComponent<UILabel>(self,"lbl_wrd1").text = GameTools.ToLanguage("钻石");
			GetChildComponent<UILabel>(self,"lbl_wrd2").text = GameTools.ToLanguage("功勋");
			GetChildComponent<UILabel>(self,"lbl_wrd3").text = GameTools.ToLanguage("物资");
			ErrorcodeData backGirlup3 = (ioo.fileDataManager.GetSystemData(20,60076) as ErrorcodeData);
			ErrorcodeData backGirldown3 = (ioo.fileDataManager.GetSystemData(20,60077) as ErrorcodeData);
			lbl_uptext.text = backGirlup3.content;
			lbl_uptext.text = lbl_uptext.text.Replace("/n",System.Environment.NewLine);
			lbl_downtext.text = backGirldown3.content;
			lbl_downtext.text = lbl_downtext.text.Replace("/n",System.Environment.NewLine);
			break;
	
		}



	}

	private void CloseRankingDetail(GameObject btn)
	{
		// gameObject is the panel this component was added to, so the whole popup and its items
		// are removed.
		NGUITools.Destroy(gameObject);
	}

	public void SetChannel(CommandChannel _channel)
	{
		channel = _channel;
	}
}
