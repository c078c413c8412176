/*
 * Drives one outfit tile in the closet grid. Start finds the girl's current outfit ID, or a
 * default when she has none, and reports it through "set_sender_cloth_id". Init must be called to
 * paint the tile as worn, owned or for sale. Clicking an owned tile clears the worn mark on every
 * tile through "cancel_cloth_select", marks this one, reports its ID and changes the Live2D suit.
 * Clicking a tile for sale asks the closet to open its purchase menu.
 */
using System;
using System.Linq;
using UnityEngine;

public class ClothMono : BaseMono
{
    public CommandChannel channel;
    /// <summary>
    /// Outfit shown by this tile; Init and both click handlers read it, so it must be set before
    /// Init runs.
    /// </summary>
    public ClothesData clothdatas;
    /// <summary>
    /// One-based girl ID, used to look up the girl and to address her Live2D model.
    /// </summary>
    public int currentroomId;

    public GameObject ClothItem;
    private UISprite spr_clothbg;
    private UISprite spr_beforemark;
    private UILabel lbl_clothname;
    private UILabel lbl_clothdes;
    private UILabel lbl_lasttime;
    private GameObject lbl_timeonly;
    private UITexture tex_clothicon;
    private GameObject spr_buy;
    private GameObject isusing;
    private GameObject islocked;


    public GirlBusinessObject girlBusinessObject;

    private int currentclothid;


    void Awake()
    {
        spr_clothbg = GetChildComponent<UISprite>(ClothItem, "spr_clothbg");
        spr_beforemark = GetChildComponent<UISprite>(ClothItem, "spr_beforemark");
        lbl_clothname = GetChildComponent<UILabel>(ClothItem, "lbl_clothname");
        lbl_clothdes = GetChildComponent<UILabel>(ClothItem, "lbl_clothdes");
        lbl_lasttime = GetChildComponent<UILabel>(ClothItem, "lbl_lasttime");
        tex_clothicon = GetChildComponent<UITexture>(ClothItem, "tex_clothicon");
        lbl_timeonly = GetChild(ClothItem, "lbl_timeonly");
        spr_buy = GetChild(ClothItem, "spr_buy");
        isusing = GetChild(ClothItem, "isusing");
        islocked = GetChild(ClothItem, "islocked");
    }

    // Use this for initialization
    void Start()
    {
        // Every tile registers this, so one notice reaches all tiles at once; OnDestroy removes
        // it.
        channel.AddDataListener("cancel_cloth_select", CancelSelect);

        //初始化衣服ID
        if (girlBusinessObject.GetGirlById(currentroomId).clothesID != 0)
        {
            currentclothid = girlBusinessObject.GetGirlById(currentroomId).clothesID;
        }
        else
        {
            //初始化第一套默认衣服
            switch (clothdatas.the)
            {
                case 1:
                    currentclothid = 100001;
                    break;
                case 2:
                    currentclothid = 200001;
                    break;
                case 3:
                    currentclothid = 300001;
                    break;
            }
        }
        // Every tile sends this on start, so the closet keeps the value from whichever tile starts
        // last.
        channel.Notify("set_sender_cloth_id", currentclothid);

    }

    public void Init()
    {
        channel.PostCommand("setUITexture", tex_clothicon, clothdatas.icon);

        //判断是不是当前的衣服
        if (girlBusinessObject.GetGirlById(currentroomId).clothesID == clothdatas.id)
        {
            // The worn outfit gets the owned look plus the in-use mark. This branch differs from
            // the owned branch below only in isusing.
            spr_clothbg.spriteName = "bg_closet_owned";
            spr_beforemark.spriteName = "img_closet_green";
            lbl_lasttime.text = string.Empty;
            lbl_timeonly.SetActive(false);
            isusing.SetActive(true);
            islocked.SetActive(false);
            spr_buy.SetActive(false);
            tex_clothicon.color = new Color(1, 1, 1);
            UIEventListener.Get(spr_clothbg.gameObject).onClick = ClickCloth;
            lbl_clothname.text = clothdatas.name;
            lbl_clothdes.text = "[dbfff8]" + clothdatas.description;
        }
        else
        {
            //判断是否拥有该衣服
            if (girlBusinessObject.clothlist.Values.Contains(clothdatas) || clothdatas.type1 == 0)
            {
                // Owned means clothlist's values contain this ClothesData, or type1 is 0.
                spr_clothbg.spriteName = "bg_closet_owned";
                spr_beforemark.spriteName = "img_closet_green";
                lbl_lasttime.text = string.Empty;
                lbl_timeonly.SetActive(false);
                isusing.SetActive(false);
                islocked.SetActive(false);
                spr_buy.SetActive(false);
                tex_clothicon.color = new Color(1, 1, 1);
                UIEventListener.Get(spr_clothbg.gameObject).onClick = ClickCloth;
                lbl_clothname.text = clothdatas.name;
                lbl_clothdes.text = "[dbfff8]" + clothdatas.description;
            }
            //没有衣服的 
            else
            {
                if (!string.IsNullOrEmpty(clothdatas.endTime))
                {
                    lbl_timeonly.SetActive(true);
                    // Remaining time is endTime minus the corrected current time, in whole
                    // seconds. endTime must parse as a date, or Convert.ToDateTime throws.
                    int remainSecond = Convert.ToInt32((Convert.ToDateTime(clothdatas.endTime) - GameState.GetNowCorrectDateTime()).TotalSeconds);
                    if (remainSecond > 0)
                    {
                        // Example: 100000 seconds gives 27 hours, shown as 1 day, because days are
                        // used from 24 hours up; 7200 seconds gives 2 hours. If the time has
                        // already passed, the timer row is shown but the text keeps whatever it
                        // held.
                        int remainhour = remainSecond / 3600;
                        if (remainhour / 24 >= 1)
                        {
                            lbl_lasttime.text = GameTools.ToLanguage("剩余") + (remainhour / 24) + GameTools.ToLanguage("天");
                        }
                        else
                        {
                            lbl_lasttime.text = GameTools.ToLanguage("剩余") + remainhour + GameTools.ToLanguage("小时");
                        }
                    }
                }
                else
                {
                    lbl_timeonly.SetActive(false);
                    lbl_lasttime.text = string.Empty;
                }

                spr_clothbg.spriteName = "bg_closet_buy";
                spr_beforemark.spriteName = "img_closet_red";
                isusing.SetActive(false);
                islocked.SetActive(true);
                spr_buy.SetActive(true);
                // Unowned tiles are dimmed to 55%. Both the buy mark and the background open the
                // purchase menu.
                tex_clothicon.color = new Color(0.55f, 0.55f, 0.55f);
                UIEventListener.Get(spr_buy).onClick = BuyCloth;
                UIEventListener.Get(spr_clothbg.gameObject).onClick = BuyCloth;
                lbl_clothname.text = clothdatas.name;
                lbl_clothdes.text = "[fee6b3]" + clothdatas.description;
            }
        }
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    void ClickCloth(GameObject go)
    {
        // The cancel notice must come first: it clears isusing on all tiles, this one included,
        // before this tile sets its own.
        channel.Notify("cancel_cloth_select");
        isusing.SetActive(true);
        currentclothid = clothdatas.id;
        channel.Notify("set_sender_cloth_id", currentclothid);
        // This changes only the suit on screen. The closet saves the choice when it closes, using
        // the ID reported just above.
        channel.PostCommand("ChangeSuitOnLive2D", currentroomId, clothdatas.live2d);
    }

    void BuyCloth(GameObject go)
    {
        // Passes the whole ClothesData; the closet reads its id, prices and icon from it.
        channel.Notify("open_clothbuy_manu", clothdatas);
    }

    object CancelSelect(object[] value)
    {
        isusing.SetActive(false);
        return null;
    }

    void OnDestroy()
    {
        channel.RemoveDataListener("cancel_cloth_select", CancelSelect);
    }

}
