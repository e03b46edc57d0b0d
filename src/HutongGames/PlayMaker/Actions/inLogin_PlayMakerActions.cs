/*
 * PlayMaker actions that pass an online request to a component on a chosen GameObject and then
 * wait on a shared status flag in the static global class. OnEnter sets the flag to 0 and starts
 * the request in one of two ways: it copies the inspector values onto the component and calls a
 * method by name with SendMessage, or it starts a coroutine on the loginMenu component. OnUpdate
 * then checks the flag each frame, firing successEvent when it reads 1 and failEvent when it reads
 * 2. The string actions use PM_VariableState and the recovery-code action uses PM_ConnectionState,
 * so two requests of the same kind running at once report through one flag.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	#region Users and Password
	/// <summary>
	/// Set Online String. NOTE: You need to be logged in before set/get variable.
	/// </summary>
	[ActionCategory ("inLogin")]
	[Tooltip("Set Online String. NOTE: You need to be logged in before set/get variable.")]
	public class inLogin_setString : FsmStateAction
	{
		// ------------------------------------------------------------------
		// Inspector
		// ------------------------------------------------------------------
		[RequiredField]
		[Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
		public FsmOwnerDefault OwnerOfLoginMenuScript;
		
		/// <summary>
		/// Name of the online variable, copied onto the owner's component before the request is
		/// sent.
		/// </summary>
		public FsmString variableName;
		public FsmString stringValue;

		/// <summary>
		/// Fired from OnUpdate when PM_VariableState becomes 1; failEvent fires when it becomes 2,
		/// which the request code sets on a connection error.
		/// </summary>
		public FsmEvent		successEvent;
		public FsmEvent		failEvent;
		// ------------------------------------------------------------------
		// FsmState
		// ------------------------------------------------------------------
		public override void Reset()
		{
			// OwnerOfLoginMenuScript
			this.OwnerOfLoginMenuScript = null;

			// Plain strings are assigned here through FsmString's implicit conversion, so both
			// fields start empty.
			this.variableName = string.Empty;
			this.stringValue = string.Empty;
			this.successEvent = null;
			this.failEvent = null;
		}
		public override void OnEnter()
		{
			// Resolves either the FSM's own GameObject or the one set in the inspector, depending
			// on how OwnerOfLoginMenuScript is configured.
			var owner = Fsm.GetOwnerDefaultTarget(this.OwnerOfLoginMenuScript);

			// Without a target nothing is sent and the flag keeps its earlier value, so OnUpdate
			// acts on whatever an earlier request left there.
			if (owner == null)
			{
				return;
			}

			// Set to 0 before sending so that a 1 or 2 left by an earlier request is not read as
			// this one's result. The @ prefix lets the class named global be written as an
			// identifier.
			@global.PM_VariableState = 0;
			owner.GetComponent<inLogin_playmakerVariable>().onlineVariableName = variableName.Value;
			owner.GetComponent<inLogin_playmakerVariable>().onlineVariableValue = stringValue.Value;
			// SendMessage calls setOnlineVariable on each script of the owner that defines it, and
			// that method reads the two fields set just above, so they must be assigned first.
			owner.SendMessage ("setOnlineVariable");
		}
		public override void OnUpdate()
		{
			// Checked every frame while the state is active; while the flag stays 0 no event fires
			// and the state keeps waiting.
			if (@global.PM_VariableState == 1)
				Fsm.Event (this.successEvent);
			else if (@global.PM_VariableState == 2){
				Fsm.Event (this.failEvent);
			}
		}
	}
	#endregion
	#region System
	/// <summary>
	/// Set Online String. NOTE: You need to be logged in before set/get variable.
	/// </summary>
	[ActionCategory ("inLogin")]
	[Tooltip("Set Online String. NOTE: You need to be logged in before set/get variable.")]
	public class inLogin_setSystemString : FsmStateAction
	{
		// ------------------------------------------------------------------
		// Inspector
		// ------------------------------------------------------------------
		[RequiredField]
		[Tooltip("Show the Owner Of the playmakerVariable.cs script for start the connection.")]
		public FsmOwnerDefault OwnerOfLoginMenuScript;
		
		/// <summary>
		/// Written to global.applicationname on enter, and inLogin_playmakerSystemVariable sends
		/// that value as PHP_applicationname.
		/// </summary>
		public FsmString applicationname;
		public FsmString variableName;
		public FsmString stringValue;
		
		public FsmEvent		successEvent;
		public FsmEvent		failEvent;
		// ------------------------------------------------------------------
		// FsmState
		// ------------------------------------------------------------------
		public override void Reset()
		{
			// OwnerOfLoginMenuScript
			this.OwnerOfLoginMenuScript = null;
			
			this.variableName = string.Empty;
			this.stringValue = string.Empty;
			this.successEvent = null;
			this.failEvent = null;
		}
		public override void OnEnter()
		{
			// Stored before the owner check, so the application name changes even when no request
			// is sent.
			@global.applicationname = applicationname.Value;

			var owner = Fsm.GetOwnerDefaultTarget(this.OwnerOfLoginMenuScript);
			
			if (owner == null)
			{
				return;
			}
			
			@global.PM_VariableState = 0;
			owner.GetComponent<inLogin_playmakerSystemVariable>().onlineVariableName = variableName.Value;
			owner.GetComponent<inLogin_playmakerSystemVariable>().onlineVariableValue = stringValue.Value;
			// Runs inLogin_playmakerSystemVariable.setOnlineSystemVariable, which sets the flag to
			// 0 again and starts SetOnlineSystemVariable. That coroutine sets 1 on any response
			// without a network error and 2 on an error.
			owner.SendMessage ("setOnlineSystemVariable");
		}
		public override void OnUpdate()
		{
			if (@global.PM_VariableState == 1)
				Fsm.Event (this.successEvent);
			else if (@global.PM_VariableState == 2){
				Fsm.Event (this.failEvent);
			}
		}
	}
	#endregion
	#region Tools
	/// <summary>
	/// Verify the recovery code sent to the user email.
	/// </summary>
	[ActionCategory ("inLogin")]
	[Tooltip("Send a recovery code to the user email.")]
	public class inLogin_verifyRecoveryCode : FsmStateAction
	{
		// ------------------------------------------------------------------
		// Inspector
		// ------------------------------------------------------------------
		[RequiredField]
		[Tooltip("Thow Owner Of the loginMenu.cs script for start the connection.")]
		public FsmOwnerDefault OwnerOfLoginMenuScript;
		
		/// <summary>
		/// Passed to loginMenu.VerifyRecoveryCode as the code to check.
		/// </summary>
		public FsmString recoveryCode;
		
		public FsmEvent		successEvent;
		public FsmEvent		failEvent;
		// ------------------------------------------------------------------
		// FsmState
		// ------------------------------------------------------------------
		public override void Reset()
		{
			// OwnerOfLoginMenuScript
			this.OwnerOfLoginMenuScript = null;
			
			this.recoveryCode = string.Empty;
			this.successEvent = null;
			this.failEvent = null;
		}
		public override void OnEnter()
		{
			var owner = Fsm.GetOwnerDefaultTarget(this.OwnerOfLoginMenuScript);
			
			if (owner == null) return;

			// This action waits on PM_ConnectionState, not PM_VariableState, so it does not share
			// a flag with the variable actions.
			@global.PM_ConnectionState = 0;
			// The coroutine runs on the loginMenu component, so it stops if that component's
			// GameObject is deactivated or destroyed.
			owner.GetComponent<loginMenu>().StartCoroutine(owner.GetComponent<loginMenu>().VerifyRecoveryCode(recoveryCode.Value));
		}
		public override void OnUpdate()
		{
			// Same per-frame polling as the variable actions, but against PM_ConnectionState.
			if (@global.PM_ConnectionState == 1)
				Fsm.Event (this.successEvent);
			else if (@global.PM_ConnectionState == 2){
				Fsm.Event (this.failEvent);
			}
		}
	}
	#endregion
}
