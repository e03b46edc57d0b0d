using UnityEngine;
using System.Collections;

/// <summary>
/// Sends the account requests to the game's server. A login reports in global.PM_ConnectionState as
/// 201 success, 200 no connection, 202 email not verified, 203 wrong password, 204 no such user and
/// 20666 anything else; every other account request as 1 success or 2 failure.
/// </summary>
public class loginMenu : MonoBehaviour {

	[HideInInspector] public string formNick = string.Empty;
	[HideInInspector] public string formPassword = string.Empty;
	[HideInInspector] public string formMac = string.Empty;

	[HideInInspector] public string formNickREG = string.Empty;
	[HideInInspector] public string formPasswordREG = string.Empty;
	[HideInInspector] public string formConfirmPasswordREG = string.Empty;
	[HideInInspector] public string formEmailREG = string.Empty;
	[HideInInspector] public string formConfirmEmailREG = string.Empty;

	// The recovery that is under way: the address the code went to, and the code once verified.
	string recoveryEmail = string.Empty;
	string recoveryCode = string.Empty;

	void Awake() {
		global.loginInstance = this;
	}

	/// <summary>
	/// Called by name through SendMessage from inLogin_connect.
	/// </summary>
	public void loginFromPlaymaker() {
		StartCoroutine(Login());
	}

	public IEnumerator Login() {
		WWWForm form = NewForm("Login");
		form.AddField("PHP_nick", AES.encrypt(formNick));
		form.AddField("PHP_password", AES.encrypt(formPassword));
		form.AddField("PHP_mac", AES.encrypt(formMac));

		WWW w = new WWW(global.URL_Account, form);
		yield return w;
		if (w.error != null) {
			//error connection
			global.PM_ConnectionState = 200;
		} else {
			switch (w.text.Trim()) {
				case "LOGIN_OK":
					global.username = formNick;
					global.PM_ConnectionState = 201;
					break;
				case "EMAIL_NOT_VERIFIED": global.PM_ConnectionState = 202; break;
				case "WRONG_PASSWORD": global.PM_ConnectionState = 203; break;
				case "NO_USER": global.PM_ConnectionState = 204; break;
				default: global.PM_ConnectionState = 20666; break;
			}
		}
		w.Dispose();
	}

	public IEnumerator Register() {
		WWWForm form = NewForm("Register");
		form.AddField("PHP_nick", AES.encrypt(formNickREG));
		form.AddField("PHP_password", AES.encrypt(formPasswordREG));
		form.AddField("PHP_email", AES.encrypt(formEmailREG));
		return Send(form);
	}

	/// <summary>
	/// The server mails a recovery code to the account with this address.
	/// </summary>
	public void sendRecoveryCodeFunct(string email) {
		recoveryEmail = email;
		WWWForm form = NewForm("SendRecoveryCode");
		form.AddField("PHP_email", AES.encrypt(email));
		StartCoroutine(Send(form));
	}

	public IEnumerator VerifyRecoveryCode(string code) {
		recoveryCode = code;
		WWWForm form = NewForm("VerifyRecoveryCode");
		form.AddField("PHP_email", AES.encrypt(recoveryEmail));
		form.AddField("PHP_code", AES.encrypt(code));
		return Send(form);
	}

	/// <summary>
	/// Sets a new password once the recovery code is verified.
	/// </summary>
	public void changePasswordRecoveryCode(string newPassword, string confirmNewPassword) {
		if (newPassword != confirmNewPassword) {
			Debug.Log("New password are not the same.");
			global.PM_ConnectionState = 2;
			return;
		}
		WWWForm form = NewForm("RecoveryChangePassword");
		form.AddField("PHP_email", AES.encrypt(recoveryEmail));
		form.AddField("PHP_code", AES.encrypt(recoveryCode));
		form.AddField("PHP_password", AES.encrypt(newPassword));
		StartCoroutine(Send(form));
	}

	public IEnumerator ChangePassword(string nick, string oldPassword, string newPassword) {
		WWWForm form = NewForm("ChangePassword");
		form.AddField("PHP_nick", AES.encrypt(nick));
		form.AddField("PHP_password", AES.encrypt(oldPassword));
		form.AddField("PHP_newPassword", AES.encrypt(newPassword));
		return Send(form);
	}

	/// <summary>
	/// A player variable, through the inLogin_playmakerVariable beside this script.
	/// </summary>
	public IEnumerator SetOnlineVariable(string myVarToSet, string varValue) {
		return GetComponent<inLogin_playmakerVariable>().SetOnlineVariable(myVarToSet, varValue);
	}

	/// <summary>
	/// Getting "money" leaves it in global.usermoney.
	/// </summary>
	public IEnumerator GetOnlineVariable(string myVarToGet) {
		inLogin_playmakerVariable variables = GetComponent<inLogin_playmakerVariable>();
		IEnumerator request = variables.GetOnlineVariable(myVarToGet);
		while (request.MoveNext()) {
			yield return request.Current;
		}
		if (myVarToGet == "money" && global.PM_VariableState == 1) {
			global.usermoney = variables.onlineVariableResult;
		}
	}

	WWWForm NewForm(string action) {
		WWWForm form = new WWWForm();
		form.AddField("PHP_hash", global.gameHashCode);
		form.AddField("PHP_action", AES.encrypt(action));
		return form;
	}

	/// <summary>
	/// Posts an account request; the server's "OK" is 1 in PM_ConnectionState, anything else 2.
	/// </summary>
	IEnumerator Send(WWWForm form) {
		WWW w = new WWW(global.URL_Account, form);
		yield return w;
		global.PM_ConnectionState = (w.error == null && w.text.Trim() == "OK") ? 1 : 2;
		w.Dispose();
	}
}
