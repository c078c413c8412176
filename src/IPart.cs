/// <summary>
/// A piece of a combatant's display (outfit, add-on, weapon) made of OtakuParts and chained to the
/// pieces it is mounted on (preNode) and that are mounted on it (nextNode).
/// </summary>
public interface IPart
{
	IPart preNode { get; set; }

	IPart nextNode { get; set; }

	OtakuPart GetPart(int index);

	int PartCount();
}
