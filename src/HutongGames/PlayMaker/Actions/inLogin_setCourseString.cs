/*
 * Stores a string as a named course variable online. OnEnter sets @global.coursename, clears
 * @global.PM_VariableState, writes the name and the text to the owner's
 * inLogin_playmakerCourseVariable component, and sends "setOnlineCourseVariable". OnUpdate polls
 * the shared state and fires successEvent on 1 and failEvent on 2.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Set Online Course String.")]
    public class inLogin_setCourseString : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString variableCourseName;
        public FsmString variableName;
        public FsmString stringValue;
        public FsmEvent successEvent;
        public FsmEvent failEvent;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            variableName = string.Empty;
            stringValue = string.Empty;
            successEvent = null;
            failEvent = null;
        }

        public override void OnEnter()
        {
            @global.coursename = variableCourseName.Value;
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);

            if (go == null)
            { return; }

            // Cleared first, so a state left by another online-variable action cannot end this
            // write early.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableName = variableName.Value;
            // Passed as it is, with no conversion, so an empty stringValue is sent as empty text.
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableValue = stringValue.Value;
            go.SendMessage("setOnlineCourseVariable");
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
