/*
 * Copies Application.version, the version string from the player settings, into an output string
 * variable when the state is entered, then finishes right away.
 */
using UnityEngine;



namespace HutongGames.PlayMaker.Actions

{
    [ActionCategory("=== Garbebex ===")]
    [Tooltip("Gets build version")]
    public class build_version : FsmStateAction
    {
        [ActionSection("Output")] 
        public FsmString ThisBuildVersion;


        public override void Reset()
        {
            ThisBuildVersion = string.Empty;
        }

        public override void OnEnter()
        {

           ThisBuildVersion.Value = Application.version;
            


            Finish();
        }
 
    }
}
