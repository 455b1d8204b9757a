/*
 * Runs one level from launch to result. Start records the level entry, resets the shared round
 * state, starts music and builds the hidden end panel. Update swings the power bar. PowerBttn
 * turns its size into a force on the chosen part and starts a 2 s timer that sets wasKicked. Game
 * then sets isEnded when the body slows, and LateUpdate counts down, shows the end panel and saves
 * progress once. The button handlers load scenes after an interstitial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Interface : MonoBehaviour
{
    public Text scoreText, ushibdetect, pdetect, fullscore, countdown;
    public Scrollbar scroll;
    public Image scrollImage;
    public Dropdown drop;

    public GameObject g;
    private Rigidbody2D rb;
    public SpawnPos sp;
    public Button[] bttns;
    public GameObject endPanel, leg, fist;
    public HingeJoint2D fmg;
    private SmoothCamera sc;
    private JointMotor2D jm;
    private EventTrigger et;
    private Game[] gameScripts;
    public Slider sliderPower, sliderMaxPower, sliderMeat;
    public bool pushed;
    private bool tap, onscroll = true, startEndTimer;
    public bool isRak, isSit;
    private bool added, removed;
    public bool scrollforward = true;
    public float score;
    /// <summary>
    /// timeForEnd is the delay from launch until wasKicked; timeForPanel is the countdown while
    /// isEnded holds.
    /// </summary>
    private float timeForEnd = 2f, timeForPanel = 5f;
    private Lang Loc;
    private string currentLang;
    public Animator legAni, fistAni;
    private string needIns;
    private Animator insAni;
    public float forceX, forceY;
    public Button repeatEnd, toMenuEnd, nextLvl, prevLvl;
    /// <summary>
    /// Counts the frames the end panel has been shown, so the save runs only on the first one.
    /// </summary>
    private int end;
    

    void Start()
    {
        // Marks the level as entered at index build index − 1, e.g. scene 3 writes enteredLvls[2];
        // the array must already exist.
        Save.data(1, Application.loadedLevel - 1);
        Save.levelScore = 0;
        ScoreStatic.score.scoreInt = 0;

        if (Save.mute == false)
        {
            AudioController.play();
        }

        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            currentLang = "Russian";
        }
        else
        {
            currentLang = "English";
        }

        sc = Camera.main.GetComponent<SmoothCamera>();

        // ScoreStatic.score is static and survives scene loads, so every round must clear these
        // flags and counters here.
        ScoreStatic.score.wasKicked = false;
        ScoreStatic.score.isEnded = false;
        ScoreStatic.score.DidKinematic = false;

        ScoreStatic.score.ushib = 0;
        ScoreStatic.score.perelom = 0;

        // Must run in Start because LateUpdate and the end-of-round code use the buttons and text
        // it looks up.
        _endPanel();
    }

    void onEndGame()
    {
        // Adds this level's score to the running total, then saves the same keys Game writes on
        // quit.
        Save.data(Save.levelScore);

        PlayerPrefs.SetInt("sv", Save.score);
        for (int lvl = 0; lvl < SceneManager.sceneCountInBuildSettings - 1; lvl++)
        {
            PlayerPrefs.SetInt("lvl" + lvl, Save.enteredLvls[lvl]);
        }
        PlayerPrefs.Save();
    }

    void Update()
    {
        // PowerBttn sets tap; here it is used once to drop sp.kinematic and start the end timer.
        if (tap)
        {
            sp.kinematic = false;
            startEndTimer = true;
            tap = false;
        }

        // Each frame after spawning, g points at the part that receives the launch force. It is
        // "bodypart" for isRak, "bodypart (1)" for isSit and "headpart" otherwise; rb changes only
        // when the part is found.
        if (sp.instantiated)
        {
            if (isRak)
            {
                g = GameObject.Find("bodypart");
                if (GameObject.Find("bodypart"))
                {
                    rb = g.GetComponent<Rigidbody2D>();
                }
            }
            else if (isSit)
            {
                g = GameObject.Find("bodypart (1)");
                if (GameObject.Find("bodypart (1)"))
                {
                    rb = g.GetComponent<Rigidbody2D>();
                }
            }
            else{
                g = GameObject.Find("headpart");
                if (GameObject.Find("headpart"))
                {
                    rb = g.GetComponent<Rigidbody2D>();
                }
            }
        }

        // The bar size ping-pongs between 0 and 1 at 0.8 per second, one sweep per 1.25 s, until
        // PowerBttn clears onscroll.
        if (scrollforward && onscroll)
        {
            scroll.size = Mathf.MoveTowards(scroll.size, 1f, 0.8f * Time.deltaTime);

            if (scroll.size >= 1f)
            {
                scrollforward = false;
            }
        }

        if (!scrollforward && onscroll)
        {
            scroll.size = Mathf.MoveTowards(scroll.size, 0f, 0.8f * Time.deltaTime);

            if (scroll.size <= 0f)
            {
                scrollforward = true;
            }
        }

        // The bar fades toward green at 0.7 or less and toward red above.
        if (scroll.size <= 0.7f)
        {
            scrollImage.color = Color.Lerp(scrollImage.color, Color.green, 6f * Time.deltaTime);
        }
        else if (scroll.size >= 0.7f)
        {
            scrollImage.color = Color.Lerp(scrollImage.color, Color.red, 6f * Time.deltaTime);
        }

        // Eases the shown score toward the real one. With fixedDeltaTime 0.02 each frame closes 8%
        // of the gap; the text shows it rounded.
        score = Mathf.Lerp(score, ScoreStatic.score.scoreInt, 4f * Time.fixedDeltaTime);
        scoreText.text = Mathf.Round(score).ToString();
    }

    /// <summary>
    /// Handler for a loaded ad: reloads the current scene and clears gameStarted.
    /// </summary>
    public void onAdLoaded(object sender, System.EventArgs args)
    {
        SceneManager.LoadScene(Application.loadedLevel);
        Save.gameStarted = false;
    }

    void LateUpdate()
    {
        if (ScoreStatic.score.isEnded)
        {
            // The countdown starts at 5 and resets whenever isEnded drops back. The cast
            // truncates, so the number shows from 3.9 and the panel opens once it falls below 1,
            // about 4 s in.
            timeForPanel -= Time.deltaTime;
            int timer = (int)timeForPanel;
            countdown.text = timer.ToString();


            if (timer <= 3)
            {
                countdown.gameObject.SetActive(true);
            }

            if (timer <= 0)
            {
                 
                scroll.gameObject.SetActive(false);
                scoreText.gameObject.SetActive(false);
                  
                ScoreStatic.score.DidKinematic = true;

                countdown.gameObject.SetActive(false);
                endPanel.SetActive(true);

               
                // This block runs every frame once the countdown ends; the end counter keeps the
                // save and the "netBG" move to the first frame.
                if (end == 0)
                {
                    onEndGame();
                    Transform netTrans = GameObject.Find("netBG").transform;
                    netTrans.localPosition = new Vector3(netTrans.position.x, netTrans.position.y, 678);
                }
                end++;

                // Scene 9 offers only the previous level. Other scenes show next once Save.score
                // reaches levelPrices at this build index, otherwise previous, except scene 2,
                // which shows neither.
                if (Application.loadedLevel != 9)
                {
                    if (Save.score >= Save.levelPrices[Application.loadedLevel])
                    {
                        nextLvl.gameObject.SetActive(true);
                    }
                    else if (Application.loadedLevel != 2)
                    {
                        prevLvl.gameObject.SetActive(true);
                    }
                    else
                    {
                        nextLvl.gameObject.SetActive(false);
                        prevLvl.gameObject.SetActive(false);
                    }
                }
                else
                {
                    prevLvl.gameObject.SetActive(true);
                }

                GameObject.Find("pause").GetComponent<Image>().enabled = false;
                fullscore.text = ScoreStatic.score.scoreInt.ToString();

                // Eased each frame, so the camera zooms to 2.5 and moves its offset to −1.5 over
                // several frames.
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 2.5f, 4f * Time.deltaTime);
                sc.offsetX = Mathf.Lerp(sc.offsetX, -1.5f, 4f * Time.deltaTime);

                for (int i = 0; i < bttns.Length; i++)
                {
                    bttns[i].gameObject.SetActive(false);

                }
            }
        }
        else
        {
            countdown.gameObject.SetActive(false);
            timeForPanel = 5;
        }

        if (startEndTimer)
        {
            timeForEnd -= Time.deltaTime;
        }

        // wasKicked becomes true 2 s after launch; Game ignores slow speeds until then, so the
        // round cannot end at launch.
        if (timeForEnd <= 0f)
        {
            ScoreStatic.score.wasKicked = true;
            startEndTimer = false;
        }
    }

    /// <summary>
    /// Clears gameStarted if the round had ended, shows an interstitial and reloads the level.
    /// </summary>
    public void repeatBtn()
    {
        if (ScoreStatic.score.isEnded)
        {
            Save.gameStarted = false;
        }
        AdmobScript.ShowInter(AdmobScript.inter);
        SceneManager.LoadScene(Application.loadedLevel);
    }

    /// <summary>
    /// The buttons and text are looked up by name while the new panel is active, because
    /// GameObject.Find skips inactive objects. Only then is the panel hidden.
    /// </summary>
    void _endPanel()
    {
        GameObject canvas = GameObject.Find("Canvas").gameObject;
        GameObject endPanelPrefab = Resources.Load("EndPanel") as GameObject;
        endPanel = Instantiate(endPanelPrefab, canvas.gameObject.transform.position, Quaternion.identity) as GameObject;

        nextLvl = GameObject.Find("nextLvl").gameObject.GetComponent<Button>();
        nextLvl.GetComponent<Button>().onClick.AddListener(nextLvlClick);
        nextLvl.gameObject.SetActive(false);

        prevLvl = GameObject.Find("prevLvl").gameObject.GetComponent<Button>();
        prevLvl.GetComponent<Button>().onClick.AddListener(previousLvlClick);
        prevLvl.gameObject.SetActive(false);

        fullscore = GameObject.Find("ScoreEnd").gameObject.GetComponent<Text>();

        toMenuEnd = GameObject.Find("toMenuEnd").gameObject.GetComponent<Button>();
        toMenuEnd.GetComponent<Button>().onClick.AddListener(onMenuClick);
        repeatEnd = GameObject.Find("repeatEnd").gameObject.GetComponent<Button>();
        repeatEnd.GetComponent<Button>().onClick.AddListener(repeatBtn);

        endPanel.SetActive(false);

        endPanel.gameObject.transform.parent = canvas.gameObject.transform;
        endPanel.gameObject.GetComponent<Transform>().localRotation = Quaternion.Euler(0, 0, 0);
        endPanel.gameObject.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
        // Parents the panel to the Canvas and fixes its local rotation, scale and position.
        endPanel.gameObject.GetComponent<Transform>().localPosition = new Vector3(-230.5f, 0.000910759f, 0);
    }

    public void PowerBttn()
    {
        // Works only after the ragdoll spawned, and freezes the bar by turning off its event
        // trigger and hiding "Scrollbar".
        if (sp.instantiated)
        {
            for (int i = 0; i < bttns.Length; i++)
            {
                bttns[i].interactable = false;
            }

            et = scroll.gameObject.GetComponent<EventTrigger>();
            et.enabled = false;
            onscroll = false;
            GameObject.Find("Scrollbar").SetActive(false);

            g.AddComponent<ConstantForce2D>();
            ConstantForce2D cf = g.GetComponent<ConstantForce2D>();

            // At bar size 0.5 the torque is 50 and the default force (150, 150); a nonzero forceX
            // or forceY replaces the 300 factors.
            cf.torque = scroll.size * 100;

            if(forceX == 0 && forceY == 0)
            {
                cf.force = new Vector2(scroll.size * 300, scroll.size * 300);
            }
            else
            {
                cf.force = new Vector2(scroll.size * forceX, scroll.size * forceY);
            }

            // constant zeroes the force after 2.3 s, leaving the torque. tap hands the launch on
            // to Update.
            StartCoroutine("constant");
            tap = true;
        }
    }

    /// <summary>
    /// Clears gameStarted if the round ended, then shows an interstitial and the fade before
    /// loading the level.
    /// </summary>
    public void Loadlvl(int level)
    {
        if (ScoreStatic.score.isEnded) { 
            Save.gameStarted = false;
        }
        AdmobScript.ShowInter(AdmobScript.inter);
        AudioController.showPanel();
        SceneManager.LoadScene(level);
    }

    public void onMenuClick()
    {
        AudioController.showPanel();
        AdmobScript.ShowInter(AdmobScript.inter);
        SceneManager.LoadScene("selectLvl");
    }

    /// <summary>
    /// Loads the next scene by build index; previousLvlClick loads the one before.
    /// </summary>
    public void nextLvlClick()
    {
        AdmobScript.ShowInter(AdmobScript.inter);
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void previousLvlClick()
    {
        AdmobScript.ShowInter(AdmobScript.inter);
        Application.LoadLevel(Application.loadedLevel - 1);
    }
    /// <summary>
    /// JointMotor2D is a struct, so it is copied, changed and assigned back; motorPower does the
    /// same for the torque.
    /// </summary>
    public void motorSpeed()
    {
        jm = fmg.motor;
        jm.motorSpeed = sliderPower.value;
        fmg.motor = jm;
    }

    public void motorPower()
    {
        jm = fmg.motor;
        jm.maxMotorTorque = sliderMaxPower.value;
        fmg.motor = jm;
    }

    /// <summary>
    /// Points the camera at "bodypart" when false, else at fmg's object.
    /// </summary>
    public void switchToGen(bool switched)
    {
        if (!switched)
        {
            sc.target = GameObject.Find("bodypart").transform;
        }
        else
        {
            sc.target = fmg.gameObject.transform;
        }
    }

    /// <summary>
    /// Sets the severing speed on every Game under the "Player" object.
    /// </summary>
    public void MeatChanger()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        gameScripts = player.GetComponentsInChildren<Game>();

        for (int i = 0; gameScripts.Length > i; i++)
        {
            gameScripts[i].meatInt = sliderMeat.value;
        }
    }

    IEnumerator constant()
    {
        yield return new WaitForSeconds(2.3f);
        ConstantForce2D cf = g.GetComponent<ConstantForce2D>();
        cf.force = new Vector2(0, 0);
        StopCoroutine("constant");
    }
}
