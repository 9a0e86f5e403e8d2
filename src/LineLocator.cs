/*
 * Sits on the speech bubble and points at its child that carries the line's Text, the AudioSource
 * of the typing sound and the size of the text.
 */
using UnityEngine;

public class LineLocator : MonoBehaviour {
	public GameObject Text;
}
