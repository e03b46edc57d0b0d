/*
 * Stores a float as a named course variable online. OnEnter sets @global.coursename, clears
 * @global.PM_VariableState, puts the name and the float as text on the owner's
 * inLogin_playmakerCourseVariable component, and sends it "setOnlineCourseVariable". OnUpdate only
 * polls the shared state: 1 fires successEvent and 2 fires failEvent. Nothing is read back.
 */
using System.Globalization;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Set Online Course Float.")]
    public class inLogin_setCourseFloat : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString variableCourseName;
        public FsmString variableName;
        public FsmFloat floatValue;
        public FsmEvent successEvent;
        public FsmEvent failEvent;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            variableName = string.Empty;
            floatValue = 0;
            successEvent = null;
            failEvent = null;
        }

        public override void OnEnter()
        {
            @global.coursename = variableCourseName.Value;
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);

            if (go == null)
            { return; }

            // Cleared before the message, so a 1 or 2 left by an earlier get or set cannot report
            // this write as done.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableName = variableName.Value;
            // Sent with a dot as decimal separator whatever the device's culture, as
            // inLogin_getCourseFloat reads it.
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableValue = floatValue.Value.ToString(CultureInfo.InvariantCulture);
            go.SendMessage("setOnlineCourseVariable");
        }

        public override void OnUpdate()
        {
            // The course name is not rewritten while waiting, unlike the course get actions. Any
            // state other than 1 or 2 keeps the action polling.
            if (@global.PM_VariableState == 1)
            { Fsm.Event(successEvent); }
            else if (@global.PM_VariableState == 2)
            { Fsm.Event(failEvent); }
        }
    }
}
