/*
 * Rewrites the attached Text every frame so it follows global.usermoney as it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_showMoneyMenu : MonoBehaviour {
	
	void Update () {
		GetComponent<Text>().text = "MONEY: " + global.usermoney;
	}
}
