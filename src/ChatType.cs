/// <summary>
/// How a drama group is shown (DramaData.type): Big is the full-screen dialogue, which ChatMono
/// takes for a group without lines; Battle the small dialogue inside a battle.
/// </summary>
public enum ChatType
{
    Big = 1,
    Battle = 2,
}
