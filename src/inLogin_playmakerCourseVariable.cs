/*
 * Reads and writes a course-scoped online variable by posting a form to
 * global.URL_GetSetCourseVariable. A caller sets onlineVariableName, plus onlineVariableValue for
 * a write, and then calls getOnlineCourseVariable or setOnlineCourseVariable. Each of these sets
 * global.PM_VariableState to 0 and starts a coroutine that later sets it to 1 on a response or to
 * 2 on a network error. A read leaves its value in onlineVariableResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Security.Cryptography;


public class inLogin_playmakerCourseVariable : MonoBehaviour {
	
	[HideInInspector]
	public string onlineVariableName		= string.Empty;
	[HideInInspector]
	public string onlineVariableValue 		= string.Empty;
	
	/// <summary>
	/// Holds the last non-empty read; an empty response keeps the earlier value.
	/// </summary>
	[HideInInspector]
	public string onlineVariableResult		= string.Empty;

	public void getOnlineCourseVariable() {

		global.PM_VariableState = 0;
		StartCoroutine(GetOnlineCourseVariable(onlineVariableName));

	}
	
	public void setOnlineCourseVariable() {
		
		global.PM_VariableState = 0;
		StartCoroutine(SetOnlineCourseVariable(onlineVariableName, onlineVariableValue));
		
	}

	public System.Collections.IEnumerator GetOnlineCourseVariable(string myVarToGet) {
		
		WWWForm form = new WWWForm ();
		form.AddField("PHP_hash", global.gameHashCode);
		// Every field except the hash is encrypted with AES.encrypt, and the course name comes
		// from global.coursename.
		form.AddField("PHP_coursename", AES.encrypt(global.coursename));
		form.AddField("PHP_variable", AES.encrypt(myVarToGet));
		form.AddField("PHP_action", AES.encrypt("GetVariable"));
		
		WWW w = new WWW(global.URL_GetSetCourseVariable, form);
		yield return w;
		if (w.error != null) {
			//error connection
			global.PM_VariableState = 2;
			w.Dispose();
		} else {
			
			// Appending string.Empty turns a null from decrypt into an empty string, so Trim is
			// never called on null.
			string decrypted = AES.decrypt(w.text) + string.Empty;
			decrypted = decrypted.Trim();
			
			// Tests the raw response, not the decrypted text.
			if(w.text.Length > 0)
			{
				onlineVariableResult = decrypted;
			}

			// Set even for an empty response, so 1 means only that the server answered.
			global.PM_VariableState = 1;
			
			w.Dispose();
			
		} // end else
		
	} //end GetOnlineCourseVariable
	
	public System.Collections.IEnumerator SetOnlineCourseVariable(string myVarToSet, string varValue ) {
		WWWForm form = new WWWForm ();
		form.AddField("PHP_hash", global.gameHashCode);
		
		form.AddField("PHP_coursename", AES.encrypt(global.coursename));
		
		form.AddField("PHP_variable", AES.encrypt(myVarToSet) );
		form.AddField("PHP_varValue", AES.encrypt(varValue));
		form.AddField("PHP_action", AES.encrypt("SetVariable"));
		
		WWW w = new WWW(global.URL_GetSetCourseVariable, form);
		yield return w;
		
		if (w.error != null) {
			//error connection
			global.PM_VariableState = 2;
			w.Dispose();
		} else {
			
			// The reply is logged but not checked, so any response without a network error counts
			// as success.
			Debug.Log ("FROM PHP: "+w.text);
			global.PM_VariableState = 1;
			
			w.Dispose();
		} // end else
	} // end SetOnlineCourseVariable

} // end inLogin_playmakerCourseVariable class
