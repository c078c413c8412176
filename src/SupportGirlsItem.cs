/*
 * Fills one entry of the supporter list from a SupportGirlItem and keeps that item so a click
 * handler can read it back. Unlocked entries show a state label, a quote and one background
 * sprite. Locked entries show piece progress and a different sprite.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class SupportGirlsItem : BaseMono
{
    public UITexture girlIcon;
	public UILabel girlNameLabel;
    public UILabel girlNikeNameLabel;
	public UILabel girlTalkLabel;
	public UILabel girlStateLabel;
    public UILabel girlContantLabel;
    public UISprite girlPieceCountSlider;
    public UILabel girlNowPieceLabel;
    public UISprite girlIsClear;
    public GameObject sliderObject;
    public GameObject talkObject;
    public GameObject ItemObject;
    public GameObject CanbeClear;
    /// <summary>
    /// Kept so that GetGirlItem can return the exact data object when this entry is clicked.
    /// </summary>
    SupportGirlsModule.SupportGirlItem supportGirlItem;
	public void InitItem(SupportGirlsModule.SupportGirlItem pSupportGirlItem)
	{
        supportGirlItem = pSupportGirlItem;
		girlNameLabel.text = pSupportGirlItem.s_GirlName;
        girlNikeNameLabel.text = pSupportGirlItem.s_NikeName;
        girlContantLabel.text = pSupportGirlItem.s_GirlDescribe;

        if (pSupportGirlItem.b_GirlState)
        {
            // For unlocked entries the label depends on both status and pieces: Fighting with a
            // piece count above zero gets one text, and every other combination gets the other
            // text.
            if (pSupportGirlItem.status == ProtoGirlStatus.Fighting)
            {
                if (pSupportGirlItem.i_GirlPieceCount > 0)
                {
                    girlStateLabel.text = GameTools.ToLanguage("出击中");
                }
                else
                {
                    girlStateLabel.text = GameTools.ToLanguage("待命中");
                }
            }
            else
            {
                girlStateLabel.text = GameTools.ToLanguage("待命中");
            }
            sliderObject.gameObject.SetActive(false);
            talkObject.gameObject.SetActive(true);
            girlIsClear.spriteName = "bg_support_pokedex_item_green";
            girlTalkLabel.text = pSupportGirlItem.s_GirlTalk;
        }
        else
        {
            sliderObject.gameObject.SetActive(true);
            talkObject.gameObject.SetActive(false);
            girlStateLabel.text = GameTools.ToLanguage("未净化");
            girlIsClear.spriteName = "bg_support_pokedex_item_red";
            // Progress as a ratio of pieces owned to the piece limit, e.g. 7 of 10 pieces gives
            // 0.7.
            girlPieceCountSlider.fillAmount = (float)pSupportGirlItem.i_GirlPieceCount / (float)pSupportGirlItem.i_GirlPieceLimit;
            // The CanbeClear marker appears only when the ratio is exactly 1, e.g. 10 of 10; 7 of
            // 10 hides it.
            if ( girlPieceCountSlider.fillAmount == 1)
            {
                CanbeClear.SetActive(true);
            }
            else if (girlPieceCountSlider.fillAmount != 1)
            {
                CanbeClear.SetActive(false);
            }

            // Shown as count over limit, e.g. "7/10".
            girlNowPieceLabel.text = pSupportGirlItem.i_GirlPieceCount + "/" + pSupportGirlItem.i_GirlPieceLimit;
        }
       
       // The icon is set in both branches, after the state-dependent setup.
       SetUITexture(girlIcon, pSupportGirlItem.s_GirlItemIcon);
	}

    public SupportGirlsModule.SupportGirlItem GetGirlItem()
    {
        return supportGirlItem;
    }
}
