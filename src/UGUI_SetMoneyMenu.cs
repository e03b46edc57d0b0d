/*
 * Sends the money field's text to the login instance's online variable coroutine under the key
 * "money".
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UGUI_SetMoneyMenu : MonoBehaviour {

	public InputField moneyField;
	
	public void OnClick() {
		global.loginInstance.StartCoroutine(global.loginInstance.SetOnlineVariable("money", moneyField.text));
	}
}
