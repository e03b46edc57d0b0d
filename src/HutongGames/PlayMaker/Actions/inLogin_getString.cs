/*
 * Reads a named online variable as text. OnEnter clears @global.PM_VariableState and sends the
 * owner "getOnlineVariable", with the name set on its inLogin_playmakerVariable component.
 * OnUpdate polls that state. On 1 it copies onlineVariableResult into resultString and fires
 * successEvent, and on 2 it fires failEvent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Get Online String. NOTE: You need to be logged in before set/get variable.")]
    public class inLogin_getString : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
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
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
            if (go == null)
            { return; }

            // Cleared before the message, so a stale 1 or 2 from another action cannot fire this
            // action's events.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerVariable>().onlineVariableName = variableName.Value;
            go.SendMessage("getOnlineVariable");
        }

        public override void OnUpdate()
        {
            if (@global.PM_VariableState == 1)
            {
                GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
                if (go == null)
                { return; }

                // Copied as it is, so an empty result is still reported as success.
                resultString.Value = go.GetComponent<inLogin_playmakerVariable>().onlineVariableResult;

                Fsm.Event(successEvent);
            }
            else if (@global.PM_VariableState == 2)
            { Fsm.Event(failEvent); }
        }
    }
}
