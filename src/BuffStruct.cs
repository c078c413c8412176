/// <summary>
/// A buff that a bullet, weapon or add-on carries: the buff row id, the chance in percent that a
/// hit applies it, and how long it lasts.
/// </summary>
public class BuffStruct
{
	public int buffID;

	public int probability;

	public float duration;

	public BuffStruct(int buffID, int probability, float duration)
	{
		this.buffID = buffID;
		this.probability = probability;
		this.duration = duration;
	}
}
