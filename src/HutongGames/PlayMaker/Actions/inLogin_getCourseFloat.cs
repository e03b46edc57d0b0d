/*
 * Reads a named course variable online and stores it as a float. OnEnter puts the course name in
 * @global.coursename, clears @global.PM_VariableState and sends the owner's
 * inLogin_playmakerCourseVariable component "getOnlineCourseVariable" with the variable name set.
 * OnUpdate polls the shared state. On 1 it parses that component's onlineVariableResult into
 * resultFloat and fires successEvent, and on 2 it fires failEvent.
 */
using System.Globalization;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Get Online Course Float.")]
    public class inLogin_getCourseFloat : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString variableCourseName;
        public FsmString variableName;
        public FsmFloat resultFloat;
        public FsmEvent successEvent;
        public FsmEvent failEvent;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            variableName = string.Empty;
            resultFloat = 0;
            successEvent = null;
            failEvent = null;
        }

        public override void OnEnter()
        {
            @global.coursename = variableCourseName.Value;
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);

            if (go == null)
            { return; }

            // Cleared to 0 before the request, so a 1 or 2 left by an earlier get or set cannot
            // end this action in its first frame.
            @global.PM_VariableState = 0;
            go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableName = variableName.Value;
            go.SendMessage("getOnlineCourseVariable");
        }

        public override void OnUpdate()
        {
            // Written again every frame while waiting, so this action's course name is back in the
            // shared field even if another action changed it.
            @global.coursename = variableCourseName.Value;

            if (@global.PM_VariableState == 1)
            {
                GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
                if (go == null)
                { return; }
                float mynumber = 0f;
                // Unparsable text gives 0 and still fires successEvent; the text is read with a
                // dot as decimal separator whatever the device's culture.
                float.TryParse(go.GetComponent<inLogin_playmakerCourseVariable>().onlineVariableResult, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out mynumber);
                resultFloat.Value = mynumber;

                Fsm.Event(successEvent);
            }
            else if (@global.PM_VariableState == 2)
            { Fsm.Event(failEvent); }
        }
    }
}
