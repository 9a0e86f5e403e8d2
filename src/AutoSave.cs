/*
 * Saves the user data every ten minutes on a background thread, showing a save indicator during
 * the save, while autosave is on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Threading;

public class AutoSave : MonoBehaviour
{
	public GameObject save;
	public bool Saved ;
	public bool AutoSaveActive ;
	void Start () {
		Act ();
	}
	
	void Act () {
		// A missing Auto preference is created as 0, which means autosave is on.
		if (!PlayerPrefs .HasKey ("Auto")){
			PlayerPrefs .SetInt ("Auto",0);
		}
		if (PlayerPrefs .GetInt ("Auto" )==0)
			AutoSaveActive  =true;


		//begin 10mins to cast automanger
		StartCoroutine(Timer());
	}
	
	IEnumerator Timer () {
		yield return new WaitForSeconds (600);

		// While another save is running, this round is skipped and a new ten-minute wait starts.
		if(AF .User.saving){ //if other save is working, wait
			StartCoroutine(Timer());
			yield break ;
		}
		// Once autosave is off, the timer ends and is not restarted.
		if (!AutoSaveActive)
			yield break ;

		save.SetActive (true );
		AF .User.saving =true ;
		// SaveAll runs off the main thread; the coroutine polls IsAlive each frame and hides the
		// indicator when the thread ends.
		Thread thr = new Thread (AF .User .SaveAll );
		thr.Start ();
		while (thr.IsAlive ){
			yield return null;
		}
		save .SetActive (false );
		StartCoroutine(Timer());

	}

}
