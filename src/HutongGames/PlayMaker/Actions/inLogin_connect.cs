/*
 * Starts a login from a PlayMaker state and waits for its outcome through a shared static field.
 * OnEnter copies the username, password and mac values onto the loginMenu component of the chosen
 * GameObject, sets @global.PM_ConnectionState to 201000 and sends that object the
 * "loginFromPlaymaker" message. OnUpdate then reads the same field each frame and fires the event
 * tied to whichever code it finds.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("inLogin")]
    [Tooltip("Login with a usernam and password.")]
    public class inLogin_connect : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Thow Owner Of the loginMenu.cs script for start the connection.")]
        public FsmOwnerDefault OwnerOfLoginMenuScript;
        public FsmString username;
        public FsmString password;
        public FsmString mac;

        public FsmEvent successEvent;
        public FsmEvent failEvent_connessione;
        public FsmEvent failEvent_verifica_email;
        public FsmEvent failEvent_password;
        public FsmEvent failEvent_user;
        public FsmEvent failEvent_unspecified;

        public override void Reset()
        {
            OwnerOfLoginMenuScript = null;
            username = string.Empty;
            password = string.Empty;
            successEvent = null;
            failEvent_connessione = null;
            failEvent_verifica_email = null;
            failEvent_password = null;
            failEvent_user = null;
            failEvent_unspecified = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(OwnerOfLoginMenuScript);
            if (go == null)
            { return; }

            // Set before the message is sent, so a code left by an earlier attempt cannot fire an
            // event at once. 201000 matches no check in OnUpdate, so the action waits until the
            // field is changed elsewhere.
            @global.PM_ConnectionState = 201000;
            go.GetComponent<loginMenu>().formNick = username.Value;
            go.GetComponent<loginMenu>().formPassword = password.Value;
            go.GetComponent<loginMenu>().formMac = mac.Value;
            // Sent only after the three form fields are filled, so a receiver on the object sees
            // this action's values.
            go.SendMessage("loginFromPlaymaker");
        }


        public override void OnUpdate()
        {
            // 201 fires successEvent, and 200, 202, 203, 204 and 20666 each fire their own failure
            // event. Any other value fires nothing and the check repeats next frame.
            if (@global.PM_ConnectionState == 201)
            { Fsm.Event(successEvent); }
            else if (@global.PM_ConnectionState == 200)
            { Fsm.Event(failEvent_connessione); }

            else if (@global.PM_ConnectionState == 202)
            { Fsm.Event(failEvent_verifica_email); }

            else if (@global.PM_ConnectionState == 203)
            { Fsm.Event(failEvent_password); }

            else if (@global.PM_ConnectionState == 204)
            { Fsm.Event(failEvent_user); }

            else if (@global.PM_ConnectionState == 20666)
            { Fsm.Event(failEvent_unspecified); }
        }
    }
}
