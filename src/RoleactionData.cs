/*
 * Serializable row mapping one role's actions to strings, one field per attack, idle, move, hit,
 * state, gun change and time entry.
 */
using System;

[Serializable]
public class RoleactionData
{
	public int id;
	public string role;
	/// <summary>
	/// attack_ fields follow a stage_step pattern: 1 and 1_2, then 2_1 to 2_5, then 3_1 to 3_3.
	/// </summary>
	public string attack_1;
	public string attack_1_2;
	public string attack_2_1;
	public string attack_2_2;
	public string attack_2_3;
	public string attack_2_4;
	public string attack_2_5;
	public string attack_3_1;
	public string attack_3_2;
	public string attack_3_3;
	public string idle_1;
	public string idle_2;
	public string idle_3;
	public string move_1;
	public string move_2;
	public string move_3;
	public string moveAttackF_d;
	public string moveAttackB_d;
	public string hit_1;
	public string hit_2;
	public string hit_3;
	public string start;
	public string wait;
	public string win;
	public string dead;
	/// <summary>
	/// changeGun_u and time_ repeat the attack_ numbering field for field, so each attack slot has
	/// a matching entry in both.
	/// </summary>
	public string changeGun_u1;
	public string changeGun_u1_2;
	public string changeGun_u2_1;
	public string changeGun_u2_2;
	public string changeGun_u2_3;
	public string changeGun_u2_4;
	public string changeGun_u2_5;
	public string changeGun_u3_1;
	public string changeGun_u3_2;
	public string changeGun_u3_3;
	public string time_1;
	public string time_1_2;
	public string time_2_1;
	public string time_2_2;
	public string time_2_3;
	public string time_2_4;
	public string time_2_5;
	public string time_3_1;
	public string time_3_2;
	public string time_3_3;
}
