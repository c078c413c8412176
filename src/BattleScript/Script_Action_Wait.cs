using System;

namespace BattleScript
{
    /// <summary>
    /// The system function Wait(seconds): pauses its function and resumes it with the next
    /// statement once the seconds have passed on the game clock. Zero, a negative value or no
    /// argument does not pause.
    /// </summary>
    public class Script_Action_Wait : Script_Action
    {
        public Script_Action_Wait(Script script, Script_Function function)
            : base(script, function)
        {
        }

        public override bool Excute()
        {
            object[] values = GetParamValues();
            float seconds = values.Length > 0 && values[0] != null ? Convert.ToSingle(values[0]) : 0;
            if (seconds <= 0)
                return true;
            Script_Function function = _function;
            int runId = function.RunId;
            GameTimer.SetTimeout(() =>
            {
                function.Resume(runId);
            }, seconds);
            return false;
        }
    }
}
