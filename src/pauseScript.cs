/*
 * Toggles a pause flag from a button, and Update applies it every frame. Unpaused, timeScale is 1
 * and only the pose button shows. Paused, timeScale is 0, the button shows the play sprite, and
 * the dark overlay, menu and repeat buttons appear.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class pauseScript : MonoBehaviour 
{
	public bool paused = false;
	public Button pause;
	public GameObject dark;
	public GameObject pose;
	public GameObject repeat;
	public GameObject tomenu;
	public Sprite pauseBtn;
	public Sprite playBtn;

	public void onPauseclick()
	{	
		if (paused == false) 
		{
			paused = true;
		} else
		{
			paused = false;
		}
	}


	void Update()
	{
		if (paused == false) 
		{
			// Reasserted every frame, so a different timeScale set elsewhere is overwritten while
			// unpaused.
			Time.timeScale = 1.0f;
			pause.gameObject.GetComponent<Image>().sprite = pauseBtn;
			dark.SetActive (false);
			pose.gameObject.SetActive (true);
			tomenu.gameObject.SetActive (false);
			repeat.gameObject.SetActive (false);
		} 

		else 
		{
			pause.gameObject.GetComponent<Image>().sprite = playBtn;
			// At zero, SharScript's motor speeds compute to zero.
			Time.timeScale = 0;
			dark.SetActive (true);
			tomenu.gameObject.SetActive (true);
			pose.gameObject.SetActive (false);
			repeat.gameObject.SetActive(true);
		}
	}
}
