/// <summary>
/// Plain mutable per-role state: facing (dirX defaults to 1), move speeds, position, velocity,
/// status flags and gun ID. Destroy is an empty virtual hook.
/// </summary>
public class RoleInfo {	
	public int dirX = 1;
	public float v_move = 0;
	public float v_moveBack = 0;
	public float v_moveAttack = 0;
	
	public float px = 0;
	public float py = 0;
	public float pz = 0;
	public float vx = 0;
	public float vz = 0;
	
	public bool isDead = false;
	public bool isHitable = false;

	public int gunID = 1;
	public bool inControl = false;
	public bool isInputShoot = false;
	
	public bool isInFightingPosture = false;
	
	public RoleInfo () {
	}
	
	public virtual void Destroy() {
	}
}
