using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The player's supporters (support girls) keyed by supporter id, and the one chosen to join the
/// next battle.
/// </summary>
public class SupporterBusinessObject : BaseBusinessObject
{
    private CommandChannel _channel;

    private Dictionary<int, ProtoUserSupporter> _supporters;

    //当前出战支援ID，0为无
    private int _currentBattleGirlID;

    public SupporterBusinessObject(CommandChannel channel)
    {
        _channel = channel;
        _supporters = new Dictionary<int, ProtoUserSupporter>();
    }

    /// <summary>
    /// Fills the list at login. The supporter the server saved as fighting becomes the current
    /// one; later changes of the choice stay on the client until the battle start sends them.
    /// </summary>
    public void InitBusinessObject(List<ProtoUserSupporter> supporters)
    {
        _supporters.Clear();
        _currentBattleGirlID = 0;
        for (int i = 0; i < supporters.Count; i++)
        {
            _supporters[supporters[i].supporterId] = supporters[i];
            if (supporters[i].status == ProtoGirlStatus.Fighting)
            {
                _currentBattleGirlID = supporters[i].supporterId;
            }
        }
    }

    /// <summary>
    /// Replaces the changed records (pieces bought or used, unlocks) and notifies once.
    /// </summary>
    public void RefreshBusinessObject(List<ProtoUserSupporter> supporters)
    {
        for (int i = 0; i < supporters.Count; i++)
        {
            _supporters[supporters[i].supporterId] = supporters[i];
        }
        _channel.Notify("supporter_notify");
    }

    public ProtoUserSupporter GetSupporterByID(int supporterID)
    {
        ProtoUserSupporter supporter;
        _supporters.TryGetValue(supporterID, out supporter);
        return supporter;
    }

    public List<int> GetSupporterIDs()
    {
        return new List<int>(_supporters.Keys);
    }

    public int currentBattleGirlID
    {
        get { return _currentBattleGirlID; }
        set { _currentBattleGirlID = value; }
    }

    public override void ClearBusinessObject()
    {
        _supporters.Clear();
        _currentBattleGirlID = 0;
    }
}
