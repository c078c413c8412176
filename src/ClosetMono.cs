/*
 * Runs the closet panel: it slides in, shows a purchase menu for a chosen outfit, sends buy
 * requests, rebuilds the outfit grid on request, and on leaving saves the chosen outfit and
 * destroys itself. Outfit tiles reach it only through the channel: "open_clothbuy_manu" carries a
 * ClothesData, "set_sender_cloth_id" carries the outfit ID to save, and "refresh_cloth_panel"
 * clears the grid before "create_cloth_items" is sent. The channel and both business objects must
 * be assigned before Start, since Start and every handler read them.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class ClosetMono : BaseMono
{

    public CommandChannel channel;

    private GameObject btn_backroom;
    public GameObject closet;

    public GameObject clothgrid;

    public GirlBusinessObject girlBusinessObject;
    public GameUserBusinessObject gameUserBusinessObject;

    private GameObject buyclothmanu;
    private GameObject BuySpecialCoin;
    private GameObject btn_closemanu;
    private GameObject btn_spebuy;
    private GameObject btn_diabuy;
    private GameObject buymanubg;

    private UITexture tex_clothonview;

    private UILabel lbl_owndia;
    private UILabel lbl_pricedia;
    private UILabel lbl_ownspe;
    private UILabel lbl_pricespe;

    private ClothesData tempclothdata;

    /// <summary>
    /// Outfit ID that BackToRoom sends to the server; every "set_sender_cloth_id" notice overwrites
    /// it, so the last one before leaving wins.
    /// </summary>
    public int senderclothid;

    /// <summary>
    /// One-based girl ID, read once in Start from the zero-based room index; room index 0 gives
    /// girl 1.
    /// </summary>
    private int roomgirlid;

    // Use this for initialization
    void Awake()
    {
        // Moves the closet +1.1 along x over one second as it opens; BackToRoom moves it -1.5 on
        // the way out.
        iTween.MoveAdd(closet, iTween.Hash("x", 1.1, "time", 1, "easytype", iTween.EaseType.linear));

        btn_backroom = GetChild(closet, "btn_backroom");

        clothgrid = GetChild(closet, "ClothGrid");

        buyclothmanu = GetChild(closet, "BuyClothManu");
        BuySpecialCoin = GetChild(closet, "BuySpecialCoin");
        btn_closemanu = GetChild(buyclothmanu, "BgManuMask");
        btn_spebuy = GetChild(buyclothmanu, "btn_Spebuy");
        btn_diabuy = GetChild(buyclothmanu, "btn_Diabuy");
        buymanubg = GetChild(buyclothmanu, "buymanubg");
        tex_clothonview = GetChildComponent<UITexture>(buyclothmanu, "tex_clothonview");
        lbl_owndia = GetChildComponent<UILabel>(buyclothmanu, "lbl_owndia");
        lbl_pricedia = GetChildComponent<UILabel>(buyclothmanu, "lbl_pricedia");
        lbl_ownspe = GetChildComponent<UILabel>(buyclothmanu, "lbl_ownspe");
        lbl_pricespe = GetChildComponent<UILabel>(buyclothmanu, "lbl_pricespe");

    }

    void Start()
    {
        roomgirlid = girlBusinessObject.currentSelectRoomIndex + 1;

        channel.AddDataListener("open_clothbuy_manu", OpenBuyClothManu);
        channel.AddDataListener("set_sender_cloth_id", GetSenderClothId);
        channel.AddDataListener("refresh_cloth_panel", RefreshClothlist);



        UIEventListener.Get(btn_backroom).onClick = BackToRoom;
        UIEventListener.Get(btn_closemanu).onClick = CloseBuyClothManu;
        UIEventListener.Get(btn_spebuy).onClick = ClothSpecialBuy;
        UIEventListener.Get(btn_diabuy).onClick = ClothDiamondBuy;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void BackToRoom(GameObject go)
    {
        // The save request goes out first, with the last ID set through "set_sender_cloth_id".
        channel.Net.HTTP_CHANGE_CLOTH(roomgirlid, senderclothid);
        iTween.MoveAdd(closet, iTween.Hash("x", -1.5, "time", 1, "easytype", iTween.EaseType.linear));
        channel.PostCommand("moveLive2D",girlBusinessObject.currentSelectRoomIndex + 1,-1);

        // Listeners are removed here rather than at destruction, so notices sent during the
        // half-second slide-out no longer reach this panel.
        channel.RemoveDataListener("open_clothbuy_manu", OpenBuyClothManu);
        channel.RemoveDataListener("set_sender_cloth_id", GetSenderClothId);
        channel.RemoveDataListener("refresh_cloth_panel", RefreshClothlist);

        // InvokeBack is looked up by name, so renaming it breaks the delayed close; the 0.5 s
        // delay lets the slide-out run before the panel is destroyed.
        Invoke("InvokeBack", 0.5f);
    }

    void InvokeBack()
    {
        channel.Notify("close_closet");
        NGUITools.Destroy(gameObject);
    }
   
    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    object OpenBuyClothManu(object[] value)
    {
        // value[0] must be a ClothesData. The menu is shown before type2 is checked; a type2 other
        // than 0 or 2 only shows it, changing no label or icon.
        tempclothdata = (ClothesData)value[0];
        buyclothmanu.SetActive(true);
        // With type2 2 the special-coin block is shown, the background is moved and widened to
        // 594, and both balances and both prices are filled; type2 0 hides that block and narrows
        // the background to 392.
        if (tempclothdata.type2 == 2)
        {
            BuySpecialCoin.SetActive(true);
            buymanubg.transform.localPosition = new Vector3(731, 35);
            buymanubg.GetComponent<UISprite>().width = 594;
            lbl_owndia.text = gameUserBusinessObject.gameUserProto.crystal.ToString();
            lbl_ownspe.text = gameUserBusinessObject.gameUserProto.shancoin.ToString();
            lbl_pricedia.text = tempclothdata.unlock1.ToString();
            lbl_pricespe.text = tempclothdata.unlock2.ToString();

            channel.PostCommand("setUITexture", tex_clothonview, tempclothdata.icon);
        }
        else if (tempclothdata.type2 == 0)
        {
            BuySpecialCoin.SetActive(false);
            buymanubg.transform.localPosition = new Vector3(630, 30);
            buymanubg.GetComponent<UISprite>().width = 392;
            lbl_owndia.text = gameUserBusinessObject.gameUserProto.crystal.ToString();
            lbl_pricedia.text = tempclothdata.unlock1.ToString();

            channel.PostCommand("setUITexture", tex_clothonview, tempclothdata.icon);
        }
        return null;
    }

    object RefreshClothlist(object[] value)
    {
        buyclothmanu.SetActive(false);
        // The loop ends only because each NGUITools.Destroy call takes the child out of the grid
        // at once. The listener for "create_cloth_items" then builds the new tiles.
        while (clothgrid.transform.childCount > 0)
        {
            NGUITools.Destroy(clothgrid.transform.GetChild(0));
        }
        channel.Notify("create_cloth_items");
        return null;
    }

    void CloseBuyClothManu(GameObject go)
    {
        buyclothmanu.SetActive(false);
    }

    void ClothSpecialBuy(GameObject go)
    {
        // Sends type2 as the second argument, while ClothDiamondBuy sends type1; both use the
        // outfit last opened in the menu.
        channel.Net.HTTP_BUY_CLOTH(tempclothdata.id, tempclothdata.type2);
    }

    void ClothDiamondBuy(GameObject go)
    {
        channel.Net.HTTP_BUY_CLOTH(tempclothdata.id, tempclothdata.type1);
    }

    object GetSenderClothId(object[] value)
    {
        // value[0] must be a boxed int. ClothMono sends it when each tile starts and when an owned
        // tile is clicked.
        senderclothid = (int)value[0];
        return null;
    }
}
