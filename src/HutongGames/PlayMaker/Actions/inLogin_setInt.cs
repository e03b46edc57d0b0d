/*
 * Stores an int as a named online variable. OnEnter clears @global.PM_VariableState, writes the
 * name and the int as text to the owner's inLogin_playmakerVariable component, and sends it
 * "setOnlineVariable". OnUpdate polls the state and fires successEvent on 1 and failEvent on 2.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Set Online Int. NOTE: You need to be logged in before set/get variable.")]
    public class inLogin_setInt : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString variableName;
        public FsmInt intValue;
        public FsmEvent successEvent;
        public FsmEvent failEvent;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            variableName = string.Empty;
            intValue = 0;
            successEvent = null;
            failEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
            if (go == null)
            { return; }

            // Reset to 0 before the request, so a 1 or 2 from an earlier get or set cannot report
            // this write as finished.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerVariable>().onlineVariableName = variableName.Value;
            // Formatted with the current culture. For example, 7 is sent as "7", the form
            // inLogin_getInt parses back.
            go.GetComponent<inLogin_playmakerVariable>().onlineVariableValue = intValue.Value.ToString();
            go.SendMessage("setOnlineVariable");
        }

        public override void OnUpdate()
        {
            if (@global.PM_VariableState == 1)
            { Fsm.Event(successEvent); }
            else if (@global.PM_VariableState == 2)
            { Fsm.Event(failEvent); }
        }
    }
}
