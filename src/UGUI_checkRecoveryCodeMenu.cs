/*
 * Starts the login instance's VerifyRecoveryCode coroutine by name with the entered code.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UGUI_checkRecoveryCodeMenu : MonoBehaviour {

	public InputField textField;

	public void OnClick(){
		global.loginInstance.StartCoroutine("VerifyRecoveryCode", textField.text);
	}
}
