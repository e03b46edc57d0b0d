/*
 * Reads a named course variable online as text. OnEnter sets @global.coursename, clears
 * @global.PM_VariableState and sends "getOnlineCourseVariable" to the owner, with the variable
 * name set on its inLogin_playmakerCourseVariable component. OnUpdate polls the shared state,
 * copies onlineVariableResult into resultString and fires successEvent on 1, and fires failEvent
 * on 2.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Get Online Course String.")]
    public class inLogin_getCourseString : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString variableCourseName;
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
            @global.coursename = variableCourseName.Value;
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);

            if (go == null)
            { return; }

            // Cleared before the request, so only a state written after this point can end the
            // action.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableName = variableName.Value;
            go.SendMessage("getOnlineCourseVariable");
        }

        public override void OnUpdate()
        {
            // Restored every frame, so the shared course name stays this action's while it waits.
            @global.coursename = variableCourseName.Value;

            if (@global.PM_VariableState == 1)
            {
                GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
                if (go == null)
                { return; }

                // Copied without any check, so an empty result still counts as success.
                resultString.Value = go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableResult;

                Fsm.Event(successEvent);
            }
            else if (@global.PM_VariableState == 2)
            { Fsm.Event(failEvent); }
        }
    }
}
