/// <summary>
/// What the home view shows besides its buttons: whether an emergency boss is open, and whether
/// the award button's feature (button 102) is open.
/// </summary>
public class HomeVO
{
    public bool isEmergency;
    public bool isGrayAwardBtn;
}
