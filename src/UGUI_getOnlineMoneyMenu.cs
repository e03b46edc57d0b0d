/*
 * Requests the online "money" variable from the login instance once on Start and again on each
 * click.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UGUI_getOnlineMoneyMenu : MonoBehaviour {

	void Start () {
		OnClick();
	}
	
	public void OnClick () {
		global.loginInstance.StartCoroutine("GetOnlineVariable", "money");
	}
}
