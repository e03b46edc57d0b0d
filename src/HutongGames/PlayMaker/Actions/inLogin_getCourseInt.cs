/*
 * Reads a named course variable online and stores it as an int. OnEnter sets @global.coursename,
 * clears @global.PM_VariableState and sends "getOnlineCourseVariable" to the owner, with the
 * variable name set on its inLogin_playmakerCourseVariable component. OnUpdate polls the shared
 * state, parses onlineVariableResult into resultInt on 1, and fires failEvent on 2.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Get Online Course Int.")]
    public class inLogin_getCourseInt : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString variableCourseName;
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
            @global.coursename = variableCourseName.Value;
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);

            if (go == null)
            { return; }

            // Reset to 0 first, so a leftover 1 or 2 from another online-variable action cannot
            // fire an event before this request answers.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableName = variableName.Value;
            go.SendMessage("getOnlineCourseVariable");
        }

        public override void OnUpdate()
        {
            @global.coursename = variableCourseName.Value;

            if (@global.PM_VariableState == 1)
            {
                GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
                if (go == null)
                { return; }

                int mynumber = 0;
                // int.TryParse leaves 0 for text that is not a whole number, such as "3.5", and
                // successEvent still fires with resultInt at 0.
                int.TryParse(go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableResult, out mynumber);
                resultInt.Value = mynumber;

                Fsm.Event(successEvent);
            }
            else if (@global.PM_VariableState == 2)
            { Fsm.Event(failEvent); }
        }
    }
}
