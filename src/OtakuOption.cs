/// <summary>
/// Static integer codes, one through five, naming option kinds.
/// </summary>
public class OtakuOption {
  public OtakuOption(){

  }
  public static int DISPLAY = 1;
  public static int PHYSICAL = 2;

  public static int ANIMATION = 3;

  public static int MOUNT = 4;
  
  public static int FOLLOWVIEW = 5;
}
