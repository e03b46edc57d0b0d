/*
 * Scales a Vector3 variable in place by a float when the state is entered, and again each frame
 * when everyFrame is set.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Vector3)]
	[Tooltip("Multiplies a Vector3 variable by a Float.")]
    public class Vector3Multiply : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmVector3 vector3Variable;
		[RequiredField]
		public FsmFloat multiplyBy;
        public bool everyFrame;

        public override void Reset()
        {
            vector3Variable = null;
            multiplyBy = 1;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            vector3Variable.Value = vector3Variable.Value * multiplyBy.Value;
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			// The product is written back, so repeated frames compound. With multiplyBy 2, x in
			// (1,0,0) becomes 2, 4, then 8 over three frames.
			vector3Variable.Value = vector3Variable.Value * multiplyBy.Value;
		}
	}
}
