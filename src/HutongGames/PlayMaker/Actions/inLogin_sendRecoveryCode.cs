/*
 * Asks loginMenu to send a recovery code for the given email. OnEnter clears
 * @global.PM_ConnectionState and calls sendRecoveryCodeFunct. OnUpdate then fires successEvent
 * when the state becomes 1 and failEvent when it becomes 2, and keeps polling otherwise.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Send a recovery code to the user email.")]
    public class inLogin_sendRecoveryCode : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Thow Owner Of the loginMenu.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString userEmail;

        public FsmEvent successEvent;
        public FsmEvent failEvent;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            userEmail = string.Empty;
            successEvent = null;
            failEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
            if (go == null)
            { return; }

            // Set to 0 before the call, so a 1 or 2 left by another login action cannot end this
            // one in its first frame.
            @global.PM_ConnectionState = 0;
            go.GetComponent<loginMenu>().sendRecoveryCodeFunct(userEmail.Value);
        }

        public override void OnUpdate()
        {
            if (@global.PM_ConnectionState == 1)
            { Fsm.Event(successEvent); }
            else if (@global.PM_ConnectionState == 2)
            { Fsm.Event(failEvent); }
        }

    }
}
