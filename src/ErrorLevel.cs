/// <summary>
/// Alert button sets by weight; Mid shows both the submit and the cancel button.
/// </summary>
public static class ErrorLevel
{
    public const int Mid = 3;
}
