/*
 * Turns currentDirection toward targetDirection a little each frame while the state is active. It
 * has no OnEnter and never calls Finish, so it keeps running until the state exits.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Vector3)]
	[Tooltip("Rotates a Vector3 direction from Current towards Target.")]
	public class Vector3RotateTowards : FsmStateAction
	{
		[RequiredField]
		public FsmVector3 currentDirection;
		[RequiredField]
		public FsmVector3 targetDirection;
		[RequiredField]
		[Tooltip("Rotation speed in degrees per second")]
		public FsmFloat rotateSpeed;
		[RequiredField]
		[Tooltip("Max Magnitude per second")]
		public FsmFloat maxMagnitude;

		public override void Reset()
		{
			currentDirection = new FsmVector3 {UseVariable = true};
			targetDirection = new FsmVector3 {UseVariable = true};
			rotateSpeed = 360f;
			maxMagnitude = 1f;
		}

		public override void OnUpdate()
		{
			// Speed is converted from degrees per second to radians for this frame, so 360 at 0.02
			// s gives about 0.126 radians. maxMagnitude is passed unscaled, so the vector's length
			// may change by that much each frame.
			currentDirection.Value = Vector3.RotateTowards(currentDirection.Value, targetDirection.Value, rotateSpeed.Value*Mathf.Deg2Rad*Time.deltaTime, maxMagnitude.Value);
		}
	}
}
