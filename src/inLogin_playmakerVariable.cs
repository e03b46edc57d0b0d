using UnityEngine;
using System.Collections;

/// <summary>
/// Reads and writes the logged-in player's text values and reports the outcome in
/// global.PM_VariableState; the server knows the player by the session cookie of the login.
/// </summary>
public class inLogin_playmakerVariable : MonoBehaviour {

	[HideInInspector]
	public string onlineVariableName		= string.Empty;
	[HideInInspector]
	public string onlineVariableValue 		= string.Empty;

	[HideInInspector]
	public string onlineVariableResult		= string.Empty;

	/// <summary>
	/// Called by name through SendMessage, so renaming it breaks the actions that trigger it.
	/// </summary>
	public void getOnlineVariable() {
		global.PM_VariableState = 0;
		StartCoroutine(GetOnlineVariable(onlineVariableName));
	}

	public void setOnlineVariable() {
		global.PM_VariableState = 0;
		StartCoroutine(SetOnlineVariable(onlineVariableName, onlineVariableValue));
	}

	public IEnumerator GetOnlineVariable(string myVarToGet) {
		WWWForm form = new WWWForm ();
		form.AddField("PHP_hash", global.gameHashCode);
		form.AddField("PHP_variable", AES.encrypt(myVarToGet));
		form.AddField("PHP_action", AES.encrypt("GetVariable"));

		WWW w = new WWW(global.URL_GetSetVariable, form);
		yield return w;
		if (w.error != null) {
			//error connection
			global.PM_VariableState = 2;
		} else {
			// An empty reply leaves the previous onlineVariableResult in place.
			if(w.text.Length > 0)
			{
				onlineVariableResult = (AES.decrypt(w.text) + string.Empty).Trim();
			}
			global.PM_VariableState = 1;
		}
		w.Dispose();
	}

	public IEnumerator SetOnlineVariable(string myVarToSet, string varValue) {
		WWWForm form = new WWWForm ();
		form.AddField("PHP_hash", global.gameHashCode);
		form.AddField("PHP_variable", AES.encrypt(myVarToSet));
		form.AddField("PHP_varValue", AES.encrypt(varValue));
		form.AddField("PHP_action", AES.encrypt("SetVariable"));

		WWW w = new WWW(global.URL_GetSetVariable, form);
		yield return w;
		// Only a transport error or an error status counts as failure.
		global.PM_VariableState = w.error != null ? 2 : 1;
		w.Dispose();
	}
}
