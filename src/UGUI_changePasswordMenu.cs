/*
 * Hands the new password and its confirmation to the login instance's recovery-code password
 * change, with no match check here.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UGUI_changePasswordMenu : MonoBehaviour {

	public InputField newPasswordField;
	public InputField confirmNewPasswordField;

	public void OnClick(){
		global.loginInstance.changePasswordRecoveryCode(newPasswordField.text, confirmNewPasswordField.text);
	}
}
