/// <summary>
/// The screen that a loading screen leads to (StepPreLoading).
/// </summary>
public enum TargetType
{
    hall,
    battle,
    equipSetting,
    dev,
    strike,
}
