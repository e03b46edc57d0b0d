/*
 * Sets a new password through loginMenu's recovery-code path. OnEnter clears
 * @global.PM_ConnectionState. If the old and new passwords differ, it calls
 * changePasswordRecoveryCode with the new password and its confirmation. Otherwise it fires
 * failEvent at once. OnUpdate fires successEvent on state 1 and failEvent on state 2.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Send a recovery code to the user email.")]
    public class inLogin_recoveryChangePassword : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Thow Owner Of the loginMenu.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString oldPassword;
        public FsmString newPassword;
        public FsmString confirmNewPassword;

        public FsmEvent successEvent;
        public FsmEvent failEvent;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            oldPassword = string.Empty;
            newPassword = string.Empty;
            confirmNewPassword = string.Empty;
            successEvent = null;
            failEvent = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
            if (go == null)
            { return; }

            // Cleared first, so only a state written after this call can fire an event.
            @global.PM_ConnectionState = 0;

            // oldPassword is used only for this comparison and is not passed on. The confirmation
            // goes to changePasswordRecoveryCode unchecked here.
            if (oldPassword.Value != newPassword.Value)
            { go.GetComponent<loginMenu>().changePasswordRecoveryCode(newPassword.Value, confirmNewPassword.Value); }
            else
            { Fsm.Event(failEvent); }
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
