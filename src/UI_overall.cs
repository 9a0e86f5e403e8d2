/*
 * The shared popup that MainControl.ShowOverallUI opens: a title, the message and the label of the
 * button that closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_overall : MonoBehaviour {
	public Text title;
	public Text main;
	public Text button;
}
