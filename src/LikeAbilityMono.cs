/*
 * Shows a girl's favor-level bonuses in an NGUI panel. Start finds the child widgets, fetches the
 * "girl" business object through the command channel and builds the view, so SetChannel must be
 * called before Start runs; otherwise PostCommand is invoked on a null channel. InitView fills
 * four header labels with the current bonuses, then adds one grid row per non-empty text from
 * GetGirlLikeProperty, coloured by whether the girl's favor level has reached that level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LikeAbilityMono : BaseMono
{
    /// <summary>
    /// Set by the caller before Start; it selects the girl and, in GetGirlLikeProperty, a block of
    /// 100 table keys.
    /// </summary>
    public int currentgirlid;
    CommandChannel channel;
    GirlBusinessObject girlbusinsee;

    private GameObject likegrid;
    private GameObject btn_closelike;

    private UILabel lbl_attacknum;
    private UILabel lbl_attackperc;
    private UILabel lbl_hpperc;
    private UILabel lbl_hpnum;


    // Use this for initialization
    void Start()
    {
        likegrid = GetChild(self, "likegrid");
        btn_closelike = GetChild(self, "btn_closelike");

        lbl_attacknum = GetChildComponent<UILabel>(self, "lbl_attacknum");
        lbl_attackperc = GetChildComponent<UILabel>(self, "lbl_attackperc");
        lbl_hpperc = GetChildComponent<UILabel>(self, "lbl_hpperc");
        lbl_hpnum = GetChildComponent<UILabel>(self, "lbl_hpnum");

        girlbusinsee = channel.PostCommand("getBusiness", "girl") as GirlBusinessObject;

        UIEventListener.Get(btn_closelike).onClick = OnClickClose;

        InitView();

    }

    void InitView()
    {
        //初始化顶部角色属性
        int level = girlbusinsee.GetGirlById(currentgirlid).favorLevel;
        // Each label reads one property id from the map that GetGirlLikeProp returns for the
        // current favor level, calling it afresh each time.
        lbl_attacknum.text = GameTools.ToLanguage("[ffffff]攻击[-][b6f8dd]+") + girlbusinsee.GetGirlLikeProp(currentgirlid, level)[501] + "[-]";
        lbl_attackperc.text = GameTools.ToLanguage("[ffffff]角色攻击[-][b6f8dd]+") + girlbusinsee.GetGirlLikeProp(currentgirlid, level)[506] + "%[-]";
        lbl_hpnum.text = GameTools.ToLanguage("[ffffff]生命[-][b6f8dd]+") + girlbusinsee.GetGirlLikeProp(currentgirlid, level)[504] + "[-]";
        lbl_hpperc.text = GameTools.ToLanguage("[ffffff]角色生命[-][b6f8dd]+") + girlbusinsee.GetGirlLikeProp(currentgirlid, level)[510] + "%[-]";

        //初始化下方的列表

        List<string> likeproperty = GetGirlLikeProperty();
        for (int i = 0; i < likeproperty.Count; i++)
        {
            if (likeproperty[i] == string.Empty)
            {
                continue;
            }
            GameObject likeitem = AddChild(likegrid, "LikeItem");
            // Row i stands for level i + 2, so with favorLevel 5 rows 0 to 3 (levels 2 to 5) are
            // bright and the rest grey.
            if (i + 2 <= girlbusinsee.GetGirlById(currentgirlid).favorLevel)
            {
                GetChildComponent<UILabel>(likeitem, "lbl_likelvl").text = "[b6f8dd]"+GameTools.ToLanguage("等级")+ (i + 2) +"[-]";                
            }
            else
            {
                GetChildComponent<UILabel>(likeitem, "lbl_likelvl").text = "[808080]" + GameTools.ToLanguage("等级") + (i + 2) + "[-]";
            }
            // Text i is level i + 2's; a level with no bonus has an empty text and gets no row.
            GetChildComponent<UILabel>(likeitem, "lbl_likeprop").text = likeproperty[i];
        }

        
        // Lays the new rows out before the grid is moved below.
        likegrid.GetComponent<UIGrid>().Reposition();

        int scrollerpos = girlbusinsee.GetGirlById(currentgirlid).favorLevel;
        // The offset moves 75 units per level from 57 at level 2, e.g. level 5 gives 3 * 75 + 57 =
        // 282. It is clamped to 57 at or below level 2, and to 4332, which level 59 reaches
        // exactly.
        int barpos = (scrollerpos - 2) * 75 + 57;
        if (scrollerpos <= 2)
        {
            barpos = 57;
        }
        else if (barpos > 4332)
        {
            barpos = 4332;
        }

        likegrid.transform.localPosition = new Vector3(18, barpos);        
    }

    /// <summary>
    /// 格式化好感度到字符串
    /// </summary>
    List<string> GetGirlLikeProperty()
    {
        Dictionary<int, LikeabilityData> likeabilitydatalist = channel.PostCommand("getSystemDataList", 32) as Dictionary<int, LikeabilityData>;
        Dictionary<int, PropbaseData> propbasedatalist = channel.PostCommand("getSystemDataList", 49) as Dictionary<int, PropbaseData>;
        RalriBex.ArmorGirl.Protocol.ProtoUserGirl nowgirl = girlbusinsee.GetGirlById(currentgirlid);

        List<string> tempstring = new List<string>();

        // Covers levels 2 to 100, giving 99 entries; entry index is level minus 2.
        for (int lvloop = 2; lvloop <= 100; lvloop++)
        {
            // Girl 3 at level 2 reads key 2 + 2 * 100 = 202; a missing key throws
            // KeyNotFoundException.
            string girllikestr = likeabilitydatalist[lvloop + (currentgirlid - 1) * 100].propBonus;
            // propBonus is "propertyId,amount"; a property id of 0 means that level has no bonus
            // and its text stays empty.
            int likepropertyid = Convert.ToInt32(girllikestr.Split(',')[0]);
            int likepropertynum = Convert.ToInt32(girllikestr.Split(',')[1]);
            string tempDescript = string.Empty;
            if (likepropertyid != 0)
            {
                if (nowgirl.favorLevel >= lvloop)
                {
                    // The "$" placeholder becomes the amount, shown green for levels already
                    // reached and grey otherwise.
                    tempDescript =  "[ffffff]" + propbasedatalist[likepropertyid].descript.Replace("$", "[-][00ff78]" + likepropertynum) + "[-]";
                }
                else
                {
                    tempDescript = "[808080]" + propbasedatalist[likepropertyid].descript.Replace("$", "[-][808080]" + likepropertynum) + "[-]";
                }
            }
            tempstring.Add(tempDescript);
        }
        return tempstring;
    }

    /// <summary>
    /// Must run before Start, which uses the channel.
    /// </summary>
    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }
   
    void OnClickClose(GameObject btn)
    {
        // Destroys the whole panel, not just the button.
        NGUITools.Destroy(base.gameObject);
    }
}
