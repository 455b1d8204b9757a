/*
 * Spawns the player ragdoll in one of three poses loaded from Resources and swaps it on demand,
 * replacing the tagged Player object. Each frame it aims the SmoothCamera found on this object at
 * the object named "bodypart". It also switches the ragdoll's Rigidbody2D bodies between kinematic
 * and dynamic, driven by its own kinematic flag and ScoreStatic.score.DidKinematic. Start spawns
 * the hands-forward pose, and ChangePose cycles through the poses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpawnPos : MonoBehaviour {

	public GameObject hf;
	public Rigidbody2D[] rball;
	//Other
	public Interface interfaces;
	public SmoothCamera sc;
	public bool instantiated=false;
	public bool kinematic = true;
	public bool targetWas = false;
	private int pose;
	public Button poseBtn;
	public Sprite pose1;
	public Sprite pose2;
	public Sprite pose3;
	void Start ()
	{
		sc = GetComponent<SmoothCamera> ();
		HandsForward ();
	}

	void Update ()
	{
		GameObject go = GameObject.Find ("bodypart");
		GameObject goPlayer = GameObject.FindGameObjectWithTag ("Player");
		if (GameObject.Find ("bodypart")) 
		{
			// Once targetWas is true the camera is left alone, so it only snaps back to bodypart
			// when some other code has pointed it elsewhere.
			if (!targetWas)
				sc.target = go.transform;
			
			if (Application.loadedLevel != 1) 
			{
				if (sc.target == go.transform)
				{
					targetWas = true;
				}

				else 
				{
					targetWas = false;
				}
			}

			// In scene 1, the object behind interfaces.fmg also counts as a valid target, so the
			// camera may follow it.
			if (Application.loadedLevel == 1) 
			{
				if (sc.target == go.transform || sc.target == interfaces.fmg.gameObject.transform) 
				{
					targetWas = true;
				} else 
				{
					targetWas = false;
				}
			}

			if (instantiated && (GameObject.FindGameObjectWithTag ("Player"))) {
				rball = goPlayer.GetComponentsInChildren<Rigidbody2D> ();
				// Releases every body. Only on reaching the tenth body does the flag flip and the
				// force-clearing coroutine start.
				if (kinematic == false) {
					for (int i = 0; i < rball.Length; i++) {
						rball [i].isKinematic = false;
						if (i == 9) {
							kinematic = true;
							StartCoroutine ("constant");
						}
					}
				}
				// While this flag holds, all bodies are frozen every frame and kinematic is
				// cleared, so the block above releases them again.
				if (ScoreStatic.score.DidKinematic) {
					for (int i = 0; i < rball.Length; i++) {
						rball [i].isKinematic = true;
						if (i == 9) {
							kinematic = false;
						}
					}
				}
			}
		} 
	}

	public void ChangePose()
	{
		// pose is raised before the switch, so successive presses give Sit, then Rakom, then case
		// 3, which resets to 0 and restores HandsForward.
		pose++;
		switch (pose) {
		case 0:
			HandsForward ();
			poseBtn.gameObject.GetComponent<Image> ().sprite = pose2;
			break;
		
		case 1:
			poseBtn.gameObject.GetComponent<Image> ().sprite = pose3;
			Sit ();
			break;
		case 2:
			Rakom ();
			poseBtn.gameObject.GetComponent<Image> ().sprite = pose1;
			break;
		case 3:
			pose = 0;
			poseBtn.gameObject.GetComponent<Image> ().sprite = pose2;
			HandsForward ();
			break;
		}
	}

	public void HandsForward()
	{
		// Clearing targetWas lets Update retarget the camera to the new ragdoll's bodypart.
		targetWas = false;

		if (instantiated == false) {
			sc.target = null;
			hf = Resources.Load ("HandsForward") as GameObject;
			Instantiate (hf);
			instantiated = true;
		} else {
			// If no Player-tagged object exists when already instantiated, nothing is spawned.
			if (GameObject.FindGameObjectWithTag ("Player")) {
				sc.target = null;
				interfaces.isRak = false;
				interfaces.isSit = false;
				GameObject goP = GameObject.FindGameObjectWithTag ("Player");
				// Destroy takes effect at the end of the frame, so old and new ragdolls briefly
				// coexist.
				Destroy (goP);
				instantiated = false;
				hf = Resources.Load ("HandsForward") as GameObject;
				Instantiate (hf);
				instantiated = true;
			}
		}
	}

	public void Sit()
	{
		targetWas = false;
		if (instantiated == false) 
		{
			sc.target = null;
			interfaces.isSit = true;
			hf = Resources.Load("SitOnAss") as GameObject;
			Instantiate(hf, new Vector2(-3.6f, 11.49f), Quaternion.identity);
			instantiated = true;
		}


		else
		{
			if (GameObject.FindGameObjectWithTag ("Player")) 
			{
				sc.target = null;
				interfaces.isSit = true;
				interfaces.isRak = false;
				GameObject goP = GameObject.FindGameObjectWithTag("Player");
				Destroy(goP);
				instantiated=false;
				hf = Resources.Load("SitOnAss") as GameObject;
				Instantiate(hf, new Vector2(-3.6f, 11.49f), Quaternion.identity);
				instantiated = true;
			}
		}
	}

	public void Rakom()
	{
		targetWas = false;
		if (instantiated == false) 
		{
			sc.target = null;
			interfaces.isRak = true;
			hf = Resources.Load("RakPos") as GameObject;
			Instantiate(hf, new Vector2(-4, 12.73f), Quaternion.identity);
			instantiated = true;
		} 

		else 
		{
			if (GameObject.FindGameObjectWithTag ("Player")) 
			{
				sc.target = null;
				interfaces.isRak = true;
				interfaces.isSit = false;
				GameObject goP = GameObject.FindGameObjectWithTag("Player");
				Destroy(goP);
				instantiated=false;
				hf = Resources.Load("RakPos") as GameObject;
				Instantiate(hf, new Vector2(-4, 12.73f), Quaternion.identity);
				instantiated = true;
			}
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so pausing (timeScale 0) delays the force reset.
	/// </summary>
	IEnumerator constant()
	{
		yield return new WaitForSeconds (.6f);
		ConstantForce2D cf = interfaces.g.GetComponent<ConstantForce2D>();
		cf.relativeForce = new Vector2 (0, 0);
		StopCoroutine ("constant");
	}
}
