/*
 * Reads a named system variable online as text for the application named in applicationname.
 * OnEnter puts that name in @global.applicationname, clears @global.PM_VariableState and sends the
 * owner "getOnlineSystemVariable", with the name set on its inLogin_playmakerSystemVariable
 * component. OnUpdate polls the state. On 1 it copies onlineVariableResult into resultString and
 * fires successEvent, and on 2 it fires failEvent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Get Online System String.")]
    public class inLogin_getSystemString : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerSystemVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString applicationname;
        public FsmString variableName;
        public FsmString resultString;
        public FsmEvent successEvent;
        public FsmEvent failEvent;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            variableName = string.Empty;
            resultString = string.Empty;
            successEvent = null;
            failEvent = null;
        }

        public override void OnEnter()
        {
            @global.applicationname = applicationname.Value;
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
            if (go == null)
            { return; }

            // Reset to 0 before the request, so a leftover 1 or 2 cannot end the action early.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerSystemVariable>().onlineVariableName = variableName.Value;
            go.SendMessage("getOnlineSystemVariable");
        }

        public override void OnUpdate()
        {
            // Rewritten each frame while waiting, so the shared application name is this action's
            // again even if another action set it meanwhile.
            @global.applicationname = applicationname.Value;
            if (@global.PM_VariableState == 1)
            {
                GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
                if (go == null)
                { return; }

                resultString.Value = go.GetComponent<inLogin_playmakerSystemVariable>().onlineVariableResult;

                Fsm.Event(successEvent);
            }
            else if (@global.PM_VariableState == 2)
            { Fsm.Event(failEvent); }
        }
    }
}
