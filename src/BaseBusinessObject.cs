/// <summary>
/// Base of the business objects that hold the player's state from the server replies.
/// </summary>
public class BaseBusinessObject
{
    public virtual void ClearBusinessObject()
    {
    }
}
