/*
 * Sets the attached Text to the global username once, on Start, so later changes are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class uGUI_showNameMenu : MonoBehaviour {
	void Start () {
		GetComponent<Text>().text = "| ACCOUNT: " + global.username;
	}
}
