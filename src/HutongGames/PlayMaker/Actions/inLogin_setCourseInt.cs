/*
 * Stores an int as a named course variable online. OnEnter sets @global.coursename, clears
 * @global.PM_VariableState, writes the name and the int as text to the owner's
 * inLogin_playmakerCourseVariable component, and sends "setOnlineCourseVariable". OnUpdate polls
 * the shared state: 1 fires successEvent and 2 fires failEvent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Set Online Course Int.")]
    public class inLogin_setCourseInt : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString variableCourseName;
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
            @global.coursename = variableCourseName.Value;
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);

            if (go == null)
            { return; }

            // Reset to 0 before the request, so a leftover 1 or 2 cannot fire an event early.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableName = variableName.Value;
            // Formatted with the current culture. For example, 42 becomes "42", which
            // inLogin_getCourseInt can parse back with int.TryParse.
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableValue = intValue.Value.ToString();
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
