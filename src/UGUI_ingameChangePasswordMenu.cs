/*
 * Checks a change-password form locally, then starts the login instance's ChangePassword coroutine
 * for the current global username.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UGUI_ingameChangePasswordMenu : MonoBehaviour {

	public InputField oldPasswordField;
	public InputField newPasswordField;
	public InputField confirmNewPasswordField;

	public void OnClick(){
		// Both checks must pass before anything is sent; a failed check only logs to the console.
		if(newPasswordField.text == confirmNewPasswordField.text){
			if(oldPasswordField.text != newPasswordField.text){
				global.loginInstance.StartCoroutine(
					global.loginInstance.ChangePassword(
						global.username, 
						oldPasswordField.text, 
						newPasswordField.text
					)
				);
			} else {
				Debug.Log("The new and the old password or identical.");
			}
		} else {
			Debug.Log("New password are not the same.");
		}
	}
}
