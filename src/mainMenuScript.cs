/*
 * Runs the main menu. Awake copies the score and per-level entered flags between PlayerPrefs ("sv"
 * and "lvl"+i, one per build scene minus one) and the static Save. Start launches ads and menu
 * music once. The buttons play a click and then load level select, toggle mute, or save and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mainMenuScript : MonoBehaviour 
{
	public Button soundBtn;
	public Sprite soundOn;
	public Sprite soundOff;
	public AudioSource btnSnd;
	public Renderer shum;
	GameObject fon;


	void buttonSound()
	{
		btnSnd.Play ();
	}

	void Awake()
	{
		// First run: writes a zero score and zero flags, and fills Save with zeros.
		if (!PlayerPrefs.HasKey ("sv"))
		{
			PlayerPrefs.SetInt ("sv", 0);
			Save.enteredLvls = new int[SceneManager.sceneCountInBuildSettings - 1];
			for (int i = 0; i < SceneManager.sceneCountInBuildSettings-1; i++) {
				PlayerPrefs.SetInt ("lvl" + i, 0);
				Save.data (0, i);
			}
		} 
		else 
		{
			// PlayerPrefs is read only while Save.gameStarted holds. The flags are skipped when
			// returning from a level, because SnapScrolling.lvlChange set inGame.
			if (Save.gameStarted) {
				Save.data (PlayerPrefs.GetInt ("sv"));
				if (!Save.inGame) {
					Save.enteredLvls = new int[SceneManager.sceneCountInBuildSettings - 1];
					for (int i = 0; i < SceneManager.sceneCountInBuildSettings - 1; i++) {
						Save.data (PlayerPrefs.GetInt ("lvl" + i), i);
					}
				}
			}
		}
		// The saved score is loaded once; later visits keep the in-memory total.
		Save.gameStarted = false;
	}
		

	public void Start()
	{
		if (!AdmobScript.adStarted)
			AdmobScript.StartAd ();

		// Music starts only when unmuted and no persisted menuSnd clone exists yet, so returning
		// to the menu does not stack tracks.
		if (!Save.mute && !GameObject.Find ("menuSnd(Clone)")) {
			soundBtn.gameObject.GetComponent<Image> ().sprite = soundOn;
			AudioController.play (0);
		} else {
			soundBtn.gameObject.GetComponent<Image> ().sprite = soundOff;
		}

		// The music object that onClickSound stops and restarts.
		fon = GameObject.Find ("menuSnd(Clone)");
	}

	public void onClickPlay()
	{
		buttonSound ();
		SceneManager.LoadScene ("selectLvl");
	}

	public void onClickExit()
	{
		buttonSound ();
		// Writes the same keys as OnApplicationQuit, then flushes them before quitting.
		PlayerPrefs.SetInt ("sv", Save.score);
		for (int i = 0; i < SceneManager.sceneCountInBuildSettings - 1; i++)
			PlayerPrefs.SetInt ("lvl" + i, Save.enteredLvls[i]);
		PlayerPrefs.Save ();
		Application.Quit ();
	}

	public void OnApplicationQuit()
	{
		PlayerPrefs.SetInt ("sv", Save.score);
		for (int i = 0; i < SceneManager.sceneCountInBuildSettings - 1; i++)
			PlayerPrefs.SetInt ("lvl" + i, Save.enteredLvls[i]);
		PlayerPrefs.Save ();
	}

	public void onClickSound()
	{
		if (!Save.mute) {
			buttonSound ();
			Save.mute = true;
			fon.GetComponent<AudioSource> ().Stop ();
			soundBtn.gameObject.GetComponent<Image> ().sprite = soundOff;
		} else {
			buttonSound ();
			Save.mute = false;
			fon.GetComponent<AudioSource> ().Play ();
			soundBtn.gameObject.GetComponent<Image> ().sprite = soundOn;
		}
	}

	public void Update()
	{
		// Marks the music object persistent so it survives scene loads.
		DontDestroyOnLoad (fon);
	}
}
