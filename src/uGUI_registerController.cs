/*
 * Copies the registration form into loginScript and starts its Register coroutine only when both
 * the password pair and the email pair match.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class uGUI_registerController : MonoBehaviour {

	public loginMenu loginScript;

	public InputField fieldUserName;
	public InputField fieldPassword;
	public InputField fieldConfirmPassword;
	public InputField fieldEmail;
	public InputField fieldConfirmEmail;

	public void clickRegister(){
		bool sendToServer = true;

		// Fields are copied even when a check below fails, so loginScript holds the latest input
		// either way.
		loginScript.formNickREG = fieldUserName.text;
		loginScript.formPasswordREG = fieldPassword.text;
		loginScript.formConfirmPasswordREG = fieldConfirmPassword.text;
		loginScript.formEmailREG = fieldEmail.text;
		loginScript.formConfirmEmailREG = fieldConfirmEmail.text;

		if(fieldPassword.text != fieldConfirmPassword.text) { sendToServer = false; }

		if(fieldEmail.text != fieldConfirmEmail.text) { sendToServer = false; }

		if(sendToServer)
			loginScript.StartCoroutine("Register");
	}
}
