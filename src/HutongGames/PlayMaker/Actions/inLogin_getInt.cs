/*
 * Reads a named online variable and stores it as an int. OnEnter clears @global.PM_VariableState
 * and sends the owner "getOnlineVariable", with the name set on its inLogin_playmakerVariable
 * component. OnUpdate polls the state. On 1 it parses onlineVariableResult into resultInt and
 * fires successEvent, and on 2 it fires failEvent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Get Online Int. NOTE: You need to be logged in before set/get variable.")]
    public class inLogin_getInt : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript; 
        public FsmString variableName;
        public FsmInt resultInt;
        public FsmEvent successEvent;
        public FsmEvent failEvent;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            variableName = string.Empty;
            resultInt = 0;
            successEvent = null;
            failEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
            if (go == null)
            { return; }

            // Reset to 0 first, so a 1 or 2 left by an earlier request cannot end this action at
            // once.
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

                int mynumber = 0;
                // Text that is not a whole number, such as "abc" or "3.5", leaves mynumber at 0,
                // yet successEvent still fires.
                int.TryParse(go.GetComponent<inLogin_playmakerVariable>().onlineVariableResult, out mynumber);
                resultInt.Value = mynumber;

                Fsm.Event(successEvent);
            }
            else if (@global.PM_VariableState == 2)
            { Fsm.Event(failEvent); }
        }
    }
}
