/*
 * Changes the logged-in user's password from a PlayMaker state. OnEnter clears
 * @global.PM_ConnectionState, then checks the two inputs. If the new password differs from the old
 * one and equals its confirmation, it starts loginMenu's ChangePassword coroutine with
 * @global.username. Otherwise it logs the reason and fires failEvent at once. OnUpdate then fires
 * successEvent on state 1 and failEvent on state 2.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Login with a usernam and password.")]
    public class inLogin_inGameChangePassword : FsmStateAction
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
            {
                return;
            }

            // Cleared before the checks, so a 1 or 2 left by an earlier request cannot fire an
            // event while this one runs.
            @global.PM_ConnectionState = 0;

            // Example: old "a", new "b", confirm "c" passes this check but fails the next one, so
            // the mismatch message is logged. Old "a" and new "a" fail here.
            if (oldPassword.Value != newPassword.Value)
            {
               if (confirmNewPassword.Value == newPassword.Value)
                {
                    // The coroutine is started on the loginMenu component, so it runs there and
                    // not on this action.
                    go.GetComponent<loginMenu>().StartCoroutine(go.GetComponent<loginMenu>().ChangePassword(@global.username, oldPassword.Value, newPassword.Value));
                }
                else
                {
                    Debug.Log("The new password does not match.");
                    Fsm.Event(failEvent);
                }
            }
            else
            {
                Debug.Log("The old and new password are the identical.");
                Fsm.Event(failEvent);
            }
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
