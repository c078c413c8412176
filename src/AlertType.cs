/// <summary>
/// The button flags that Alert.Show takes, by kind of box: ALERT is a notice with only the
/// confirm button (Alert.YES).
/// </summary>
public class AlertType
{
    public static int ALERT = 1;
}
