/// <summary>
/// Names of the notifications that the business objects send when their data changes.
/// </summary>
public static class DataName
{
    public const string Girls_Notify = "girls_notify";
    public const string User_Notify = "user_notify";
}
