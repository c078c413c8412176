/// <summary>
/// The chat module that the login adds (MODULE_CHAT). isChatDis is set while a dialogue is shown,
/// so that the hall camera does not move under it.
/// </summary>
public class ChatModule : BaseModule
{
    public static bool isChatDis;

    public ChatModule(CommandChannel c) : base(c)
    {
        StartPreLoad(new string[0]);
    }

    public override void Init()
    {
    }

    public override void Destroy()
    {
    }
}
