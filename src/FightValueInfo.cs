/*
 * Splits a girl's fight value into the part that comes from her core stats and the rest, shows
 * both as numbers, percentages and a fill bar, and lists her base, equipment and core stats in
 * three InfoItem rows.
 */
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
public class FightValueInfo : MonoBehaviour
{
    public UILabel l_FightHitLabel;
    public UILabel corevalue;
    public UILabel fightvalue;
    public UILabel corepercent;
    public UILabel fightpercent;
	public UISprite corefill;

	public InfoItem girlsBaseInfo;
	public InfoItem girlsEquipInfo;
	public InfoItem GirlsInInfo;


    public void SetFightInfo(EquipSettingModule.GirlFightInfo pGirlFightInfo)
    {
        l_FightHitLabel.text = GameTools.ToLanguage("强化核心以提供额外属性加成");

		// Core score is defense*5 + hp/5 (integer division) + attack*2; defense 10, hp 523 and
		// attack 30 give 50+104+60 = 214, and with a fight value of 1000 the labels read 214, 786,
		// 21.40% and 78.60% and the bar fills to 0.214.
		int fightpoint = pGirlFightInfo.pInInfoItem.i_Defanse * 5 + pGirlFightInfo.pInInfoItem.i_Hp / 5 + pGirlFightInfo.pInInfoItem.i_AttackHit * 2;

		corevalue.text = fightpoint .ToString();
		fightvalue.text = (pGirlFightInfo.i_FightHit - fightpoint).ToString();

		// With a fight value of 0 the float division gives Infinity or NaN instead of throwing.
		corepercent.text = ((fightpoint*1f)/(pGirlFightInfo.i_FightHit*1f)*100f).ToString("0.00")+"%";
		fightpercent.text = (100f-((fightpoint*1f)/(pGirlFightInfo.i_FightHit*1f)*100f)).ToString("0.00")+"%";

		corefill.fillAmount = (fightpoint*1f)/(pGirlFightInfo.i_FightHit*1f);

        girlsBaseInfo.SetInfoData(pGirlFightInfo.pBaseInfoItem.i_Defanse.ToString(), pGirlFightInfo.pBaseInfoItem.i_Hp.ToString(), pGirlFightInfo.pBaseInfoItem.i_AttackHit.ToString());
        girlsEquipInfo.SetInfoData(pGirlFightInfo.pEquipInfoItem.i_Defanse.ToString(), pGirlFightInfo.pEquipInfoItem.i_Hp.ToString(), pGirlFightInfo.pEquipInfoItem.i_AttackHit.ToString());
        GirlsInInfo.SetInfoData(pGirlFightInfo.pInInfoItem.i_Defanse.ToString(), pGirlFightInfo.pInInfoItem.i_Hp.ToString(), pGirlFightInfo.pInInfoItem.i_AttackHit.ToString());


    }
}
