/*
 * Multiplies a Vector3 variable in place by the frame's delta time when the state is entered, and
 * on every update if everyFrame is set.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Vector3)]
	[Tooltip("Multiplies a Vector3 variable by Time.deltaTime. Useful for frame rate independent motion.")]
    public class Vector3PerSecond : FsmStateAction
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
            vector3Variable.Value = vector3Variable.Value*UnityEngine.Time.deltaTime;
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
        {
            // The result is written back, so the scaling compounds. At 0.02 s per frame, (10,0,0)
            // becomes (0.2,0,0) and then (0.004,0,0).
            vector3Variable.Value = vector3Variable.Value*UnityEngine.Time.deltaTime;
        }
	}
}
