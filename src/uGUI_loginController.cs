/*
 * Copies the login form fields into loginScript and starts its Login coroutine by name, while the
 * forgot-password button only activates another menu.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class uGUI_loginController : MonoBehaviour {

	public loginMenu loginScript;

	public InputField fieldUserName;
	public InputField fieldPassword;

	public Transform forgotMenu;

	public void clickLogin(){
		loginScript.formNick = fieldUserName.text;
		loginScript.formPassword = fieldPassword.text;
		loginScript.StartCoroutine("Login");
	}

	public void clickForgotPass(){
		forgotMenu.gameObject.SetActive(true);
	}
}
