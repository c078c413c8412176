/// <summary>
/// The tabs of the main frame's bottom bar.
/// </summary>
public enum TabName
{
    strike,
    main,
    armgrils,
    equi,
    dev,
    friend,
}
