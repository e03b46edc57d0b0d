/*
 * Follows the same request flow as the course-variable component but is scoped by application.
 * Forms go to global.URL_GetSetSystemVariable along with global.applicationname, which
 * inLogin_setSystemString assigns before it calls setOnlineSystemVariable through SendMessage.
 * Results come back through global.PM_VariableState, 1 for a response and 2 for a network error. A
 * read stores its trimmed, decrypted value in onlineVariableResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Security.Cryptography;


public class inLogin_playmakerSystemVariable : MonoBehaviour {

	[HideInInspector]
	public string onlineVariableName		= string.Empty;
	[HideInInspector]
	public string onlineVariableValue 		= string.Empty;
	
	/// <summary>
	/// Updated only when the response text is non-empty; otherwise the previous value stays.
	/// </summary>
	[HideInInspector]
	public string onlineVariableResult		= string.Empty;
	
	public void getOnlineSystemVariable() {
		
		global.PM_VariableState = 0;
		StartCoroutine(GetOnlineSystemVariable(onlineVariableName));
		
	}
	
	public void setOnlineSystemVariable() {
		
		// Set to 0 here as well as in the calling action, so the flag reads 0 until the coroutine
		// finishes.
		global.PM_VariableState = 0;
		StartCoroutine(SetOnlineSystemVariable(onlineVariableName, onlineVariableValue));
		
	}

	public System.Collections.IEnumerator GetOnlineSystemVariable(string myVarToGet) {
		
		WWWForm form = new WWWForm ();
		form.AddField("PHP_hash", global.gameHashCode);
		// Encrypted like the other fields; only PHP_hash is sent as plain text.
		form.AddField("PHP_applicationname", AES.encrypt(global.applicationname));
		form.AddField("PHP_variable", AES.encrypt(myVarToGet));
		form.AddField("PHP_action", AES.encrypt("GetVariable"));
		
		WWW w = new WWW(global.URL_GetSetSystemVariable, form);
		yield return w;
		if (w.error != null) {
			//error connection
			global.PM_VariableState = 2;
			w.Dispose();
		} else {
			
			// The concatenation turns a null from decrypt into an empty string, so Trim never gets
			// null.
			string decrypted = AES.decrypt(w.text) + string.Empty;
			decrypted = decrypted.Trim();
			
			if(w.text.Length > 0)
			{
				onlineVariableResult = decrypted;
			}

			// Reached for any reply without a network error, whatever its content.
			global.PM_VariableState = 1;
			
			w.Dispose();
			
		} // end else
		
	} //end GetOnlineSystemVariable
	
	public System.Collections.IEnumerator SetOnlineSystemVariable(string myVarToSet, string varValue ) {
		WWWForm form = new WWWForm ();
		form.AddField("PHP_hash", global.gameHashCode);
		
		form.AddField("PHP_applicationname", AES.encrypt(global.applicationname));
		
		form.AddField("PHP_variable", AES.encrypt(myVarToSet) );
		form.AddField("PHP_varValue", AES.encrypt(varValue));
		form.AddField("PHP_action", AES.encrypt("SetVariable"));
		
		WWW w = new WWW(global.URL_GetSetSystemVariable, form);
		yield return w;
		
		if (w.error != null) {
			//error connection
			global.PM_VariableState = 2;
			w.Dispose();
		} else {
			
			// Logs the raw reply without inspecting it, so any answer sets the flag to 1.
			Debug.Log ("FROM PHP: "+w.text);
			global.PM_VariableState = 1;
			
			w.Dispose();
		} // end else
	} // end SetOnlineSystemVariable
	

} // end inLogin_playmakerSystemVariable class
