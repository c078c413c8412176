/// <summary>
/// Shared battle settings: camp ids, frame rate, role scales, offsets, development costs and time
/// scales. IsEnemy decides hostility between camps from a static table that it fills on its first
/// call. The table is not symmetric, so the order of its arguments matters. A selfCamp other than
/// hero, enemy, other or confusion, such as CAMP_NONE, has no entry and makes the lookup throw.
/// </summary>
public class Cfg
{
	public const int CAMP_HERO = 0;
	public const int CAMP_ENEMY = 1;
	public const int CAMP_OTHER = 2;
	public const int CAMP_NONE = -1;
	

    public static int FRAME_RATE = 60;

    public static float SCALE_ROLE = 0.7f;
    public static float SCALE_ENEMY = 0.7f;

    public const float DAMAGE_RATIO_WHEN_ARMOR_BREAK = 1f;
    public static float HIT_BACK_OFFSET_X = 2;

    public static float SCENE_EDGE_OFFSET_X = 3.5f;

    public static float V = 1;

	public const int CAMP_CONFUSION = 10;

	public static int CombatantOrderInHall = -50;

	private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> OPPONENT_CAMP_lIST = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();

	public static bool IsEnemy(int selfCamp, int targetCamp)
	{
		// 只赋值一次
		if (OPPONENT_CAMP_lIST.Count == 0)
		{
			System.Collections.Generic.List<int> lst = new System.Collections.Generic.List<int>();
			lst.Add(CAMP_ENEMY);
			lst.Add(CAMP_OTHER);
			lst.Add(CAMP_CONFUSION);
			OPPONENT_CAMP_lIST.Add(CAMP_HERO, lst);

			lst = new System.Collections.Generic.List<int>();
			lst.Add(CAMP_HERO);
			OPPONENT_CAMP_lIST.Add(CAMP_ENEMY, lst);

			lst = new System.Collections.Generic.List<int>();
			lst.Add(CAMP_HERO);
			OPPONENT_CAMP_lIST.Add(CAMP_OTHER, lst);

			lst = new System.Collections.Generic.List<int>();
			lst.Add(CAMP_ENEMY);
			lst.Add(CAMP_HERO);
			lst.Add(CAMP_OTHER);
			lst.Add(CAMP_CONFUSION);
			OPPONENT_CAMP_lIST.Add(CAMP_CONFUSION, lst);
		}

		// IsEnemy(CAMP_ENEMY, CAMP_CONFUSION) is false, but IsEnemy(CAMP_CONFUSION, CAMP_ENEMY) is
		// true. The confusion camp also counts itself as an enemy.
		if (OPPONENT_CAMP_lIST[selfCamp].IndexOf(targetCamp) >= 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// 研发消耗
	/// </summary>
	public const int BasicDevCost = 100;
	public const int AdvDevCost = 280;
	public const int HotDevCost = 2520;

	public const float DevAnimTime = 1.5f;
	public const float TipPressTime = 0.5f;

	public const float TIME_SCALE_FREEZE = 1e-9f;
	public const float TIME_SCALE_NORMAL = 1f;
}
