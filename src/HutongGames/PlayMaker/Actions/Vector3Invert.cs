/*
 * Flips the sign of a Vector3 variable when the state is entered. If everyFrame is set, it flips
 * it again on every update.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Vector3)]
	[Tooltip("Reverses the direction of a Vector3 Variable. Same as multiplying by -1.")]
    public class Vector3Invert : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmVector3 vector3Variable;
        public bool everyFrame;

        public override void Reset()
        {
            vector3Variable = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
			vector3Variable.Value = vector3Variable.Value*-1f;
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			// Each update flips the sign again, so the value alternates: (1,2,3) becomes
			// (-1,-2,-3) on entry, then (1,2,3) the next frame.
			vector3Variable.Value = vector3Variable.Value*-1f;
		}
	}
}
