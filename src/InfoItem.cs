/*
 * Writes one row of defense, life and attack strings into its three labels.
 */
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
public class InfoItem : MonoBehaviour
{
    public UILabel l_DefenseLabel;
    public UILabel l_HpLabel;
    public UILabel l_AttackHitLabel;

    public void SetInfoData(string s_Defanse, string s_Hp, string s_Attack)
    {
        this.l_DefenseLabel.text = s_Defanse;
        this.l_HpLabel.text = s_Hp;
        this.l_AttackHitLabel.text = s_Attack;
    }
}
