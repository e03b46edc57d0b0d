/*
 * Hands the entered text to the login instance's sendRecoveryCodeFunct when the button is clicked.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class uGUI_sendRecoveryCodeClick : MonoBehaviour {

	public InputField textField;

	public void OnClick(){
		global.loginInstance.sendRecoveryCodeFunct(textField.text);
	}
}
