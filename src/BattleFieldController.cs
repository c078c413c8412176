/*
 * Holds the battle field's wiring. The constructor registers a notification data point and a
 * command group on the shared channel. Init then asks that channel for the battle-field business
 * object, which the read-only property exposes.
 */
using UnityEngine;

public class BattleFieldController : BaseController
{
    private BattleFieldBusinessObject _battleFieldBusinessObject = null;

    public BattleFieldController(CommandChannel channel, ControlCenter controlCenter,DataCenter dataCenter, ViewCenter viewCenter)
        : base(channel, controlCenter, dataCenter)
    {
        channel.RegDataPoint(BattleFieldNotifyConst.TEST_NOTIFY);
        channel.RegCommandGroup(new BattleFieldCommandGroup(channel, controlCenter, dataCenter, viewCenter));
    }

    public BattleFieldBusinessObject battleFieldBusinessObject
    {
        get
        {
            return _battleFieldBusinessObject;
        }
    }

    public override void Init()
    {
        // The "as" cast leaves the field null if the command returns something else; until Init
        // runs, the property also returns null.
        _battleFieldBusinessObject = this.channel.PostCommand("getBusiness", "battleField") as BattleFieldBusinessObject;
    }

    public override void Update(float deltaTime)
    {
    }
}
