/*
 * Applies the given width, height and fullscreen flag through Screen.SetResolution once when the
 * state is entered, then finishes. The switch takes effect when the current frame ends, not within
 * this call.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

    [ActionCategory("=== Garbebex ===")]
    [Tooltip("Set resolution to W and H values")]
    public class resolution_value : FsmStateAction
    {

        [RequiredField]
        public FsmInt width;

        [RequiredField]
        public FsmInt heigth;

        [RequiredField]
        public FsmBool fullscreen;

     


        public override void Reset()
        {
          
        }

        public override void OnEnter()
        {

                Screen.SetResolution(width.Value, heigth.Value, fullscreen.Value);

            Finish();
        }
    }
}
