/*
 * Builds a horizontal level-select strip with one panel per build scene beyond the first two, each
 * tinted or locked by price and progress from the static Save. Start lays the panels out and
 * records, in pansPos, the content offset that centres each one. Every frame, Update finds the
 * panel nearest the centre, scales each panel by its distance, and eases the content onto the
 * nearest panel unless a drag is in progress or the fling is still fast. Scrolling sets the drag
 * flag that holds snapping off, and lvlChange loads the centred panel's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class SnapScrolling : MonoBehaviour 
{


	/// <summary>
	/// ControllingFactor
	/// </summary>
	[Header("Controller")]
	[Range(1, 50)] public int panCount;

	// Scrolling Check
	private bool isScrolling;

	private GameObject[] instPans;

	// Pan Positions Array 
	private Vector2[]   pansPos;
	private Vector2 contentVector;

	// Pan Scale Vectors Array
	private Vector2[]   panScale;
	private RectTransform contentRect;
	public int selectedPanId;

	[Header("Other Objects")]
	public GameObject      panPrefab;
	public GameObject locked;
	public ScrollRect scrollRect;
	public GameObject blackPnl;
	public GameObject lvlPrice;
	public GameObject lvlName;
	public Font font;

	public Sprite[] lvlSprite;

	[Range(0, 20)] public float snapSpeed;
	[Range(0, 20)] public float scaleSpeed;
	[Range(0, 50)] public float scaleOffset;
	[Range(0, 500)] public int   panOffset;

	public Text score;
	private SaveToJson stj = new SaveToJson();

	public int[] prices;

	void Start () 
	{
		Debug.Log (Save.enteredLvls [1]);
		score.text = Save.score.ToString ();
		// For example, 7 scenes in the build give 5 panels, so lvlSprite and prices need at least
		// that many entries.
		panCount = SceneManager.sceneCountInBuildSettings-2;

				contentRect = GetComponent<RectTransform>();
				instPans     = new GameObject[panCount];
				pansPos     = new Vector2[panCount];
				panScale    = new Vector2[panCount];
				Save.levelPrices = prices;
				for (int i = 0; i < panCount; i++)
				{
					instPans[i] = Instantiate(panPrefab, transform, false) as GameObject;
					instPans[i].GetComponent<Image>().sprite = lvlSprite[i];
					instPans[i].GetComponent<Image>().color = new Color32 (255, 255, 255, 255);
				instPans[i].AddComponent<Button>().onClick.AddListener(lvlChange);
				// Applies the lock or dim state for this panel from prices[i] and the saved
				// progress.
				instPans[i] = checkIns(instPans[i], i);
					lvlName = Instantiate (lvlName, instPans[i].transform, false)as GameObject;
					lvlName.GetComponent<Text> ().text = "lvl " + (i+1);
					lvlName.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
					lvlName.GetComponent<Text> ().font = font;
					// Panel 0 keeps the prefab position, and its pansPos entry stays at zero.
					if(i == 0)
						continue;

					// Each panel sits one prefab width plus panOffset right of the previous one,
					// so a width of 200 and an offset of 50 give x = 0, 250, 500.
					instPans[i].transform.localPosition = new Vector2(
						instPans[i - 1].transform.localPosition.x + panPrefab.GetComponent<RectTransform>().sizeDelta.x + panOffset, 
						instPans[i].transform.localPosition.y
						);

					// Negated, because moving the content left by a panel's x brings that panel to
					// the centre (x 250 gives -250).
					pansPos[i]  = -instPans[i].transform.localPosition;
				}
	}

	/// <summary>
	/// Panel 0 is always full white. Any other panel is locked if its price exceeds the score;
	/// otherwise it is dimmed while its entered flag is 0, and left as is once entered.
	/// </summary>
	GameObject checkIns(GameObject lvl, int i)
	{
		int price = prices [i];
		switch (i) {
		case 0:
			lvl.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			break;
		default:
			if (price > Save.score) {
				islocked (lvl, price);
			}
			else if (Save.enteredLvls[i] == 0)
				notEntered (lvl);
			break;
		}
				return lvl;
	}

	GameObject notEntered(GameObject lvl)
	{
		lvl.GetComponent<Image> ().color = new Color32 (255, 255, 255, 50);
		return lvl;
	}

	/// <summary>
	/// Parents a lock icon and a price label to the panel, dims it, and disables its Button, which
	/// is what lvlChange checks. The locked and lvlPrice fields are replaced by the new clones.
	/// </summary>
	void islocked(GameObject lvl, int price)
	{
		locked = Instantiate (locked, lvl.gameObject.transform, false) as GameObject;
		locked.gameObject.transform.localScale = new Vector3 (-30.0f, 30, 0);
		lvlPrice = Instantiate (lvlPrice, lvl.gameObject.transform, false) as GameObject;
		lvlPrice.GetComponent<Text> ().text = "" + price;
		lvlPrice.GetComponent<Text> ().color = Color.white;
		lvl.gameObject.GetComponent<Button> ().enabled = false;
		lvl.GetComponent<Image> ().color = new Color32 (255, 255, 255, 50);
	}

	void Update () 
	{
		// Once the content sits at or past either end and no drag is active, inertia is cut so a
		// fling stops there.
		if ((contentRect.anchoredPosition.x >= pansPos[0].x && !isScrolling) 
			|| contentRect.anchoredPosition.x <= pansPos[pansPos.Length - 1].x && !isScrolling) 
		{
			isScrolling = false;
			scrollRect.inertia = false;
		}

		float nearestPos = float.MaxValue;
		for (int i = 0; i < panCount; i++)
		{
			float distance = Mathf.Abs(contentRect.anchoredPosition.x - pansPos[i].x);
			if (distance < nearestPos) 
			{
				nearestPos = distance;
				selectedPanId = i;

			}

			// Scale is scaleOffset·panOffset/distance clamped to 0.5–1, plus 0.3. With panOffset
			// 50, scaleOffset 10 and distance 250, the raw value 2 clamps to 1, giving a target of
			// 1.3. A distance of 0 gives infinity, which also clamps to 1.
			float scale = Mathf.Clamp(1 / (distance / panOffset) * scaleOffset, 0.5f, 1f);
			// SmoothStep moves only part of the way each frame, with a step size set by scaleSpeed
			// and the fixed timestep, not by the frame time.
			panScale[i].x = Mathf.SmoothStep(instPans[i].transform.localScale.x, scale + 0.3f, scaleSpeed * Time.fixedDeltaTime);
			panScale[i].y = Mathf.SmoothStep(instPans[i].transform.localScale.y, scale + 0.3f, scaleSpeed * Time.fixedDeltaTime);
			instPans[i].transform.localScale = panScale[i];
		}

		float scrollVelocity = Mathf.Abs(scrollRect.velocity.x);
		// After release, a slow drift below 400 units/s loses inertia so the snap below can take
		// over.
		if (scrollVelocity < 400 && !isScrolling)scrollRect.inertia = false;
		// No snapping during a drag or a fast fling; it resumes once the speed drops below 400.
		if (isScrolling || scrollVelocity > 400)return;
		// contentVector.y is never set, so each snap also puts the content's anchored y back at 0.
		contentVector.x  = Mathf.SmoothStep(contentRect.anchoredPosition.x, 
			pansPos[selectedPanId].x, snapSpeed * Time.fixedDeltaTime);

		contentRect.anchoredPosition = contentVector;
	}

	public void Scrolling(bool scroll)
	{
		// isScrolling holds both the end-stop and the snapping off until it is set false again.
		isScrolling = scroll;
		if (scroll) scrollRect.inertia = true;
	}

	public void lvlChange()
	{
		// The centred panel decides the level, not which button was clicked, so a locked one
		// (its Button disabled) stays shut. Panel 0 loads build scene 1.
		if (!instPans[selectedPanId].GetComponent<Button> ().enabled)
			return;
		// inGame makes mainMenuScript.Awake keep the in-memory entered flags instead of reloading
		// them from PlayerPrefs.
		Save.inGame = true;
		AudioController.showPanel ();
		SceneManager.LoadScene ((selectedPanId + 1));
	}

	public void backBtn()
	{
		// Leaves without saving; mainMenuScript writes PlayerPrefs on exit or quit.
		SceneManager.LoadScene ("mainMenu");
	}
}
