/// <summary>
/// Stores a combatant's final physical and energy defence when Init runs.
/// </summary>
public class BeAttackInfo
{
    protected int _physicalDefence;
    protected int _energyDefence;

    public void Init(CombatantProperty property)
    {
        _physicalDefence = property.FinalPhysicalDefence;
        _energyDefence = property.FinalEnergyDefence;
    }
}
