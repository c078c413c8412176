/// <summary>
/// Sound table ids by name.
/// </summary>
public class SOUND_CONST
{
    public const int SND4115 = 4115;
}
