/*
 * Scores and animates collisions for one ragdoll part, with isLeg1 to isBody picking the weights.
 * Speed is cached each frame in Update and read when a collision arrives. Strong hits on "earth"
 * or "thorns" detach the part's hinge and start slow motion and camera zoom. Every hit adds to the
 * shared ScoreStatic.score, which Interface resets at level start and watches for isEnded. Save
 * carries the level score, the sound gate and the saved progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour {
    public Rigidbody2D rb;
    HingeJoint2D hj;
    public GameObject go;
    public bool isLeg1, isLeg2, isHand1, isHand2, isHead, isBody;
    /// <summary>
    /// Scaled seconds that stay waits before restoring normal time; WaitForSeconds counts scaled
    /// time, so 2 at a timeScale of 0.1 lasts about 20 real seconds.
    /// </summary>
    float slowTime = 1f;
    float velocity;
    /// <summary>
    /// Cached speed at or above this detaches the part on "earth" or "thorns";
    /// Interface.MeatChanger overwrites it from a slider.
    /// </summary>
    public float meatInt = 35f;
    SaveToJson stj = new SaveToJson();
    public float startBoneTime, startScullTime, startBackTime;
    public float endBoneTime = 4f,  endScullTime = 4f, endBackTime = 4f;
    /// <summary>
    /// colstay is true while touching "earth" and blocks all scoring; camsizedf asks Update to ease
    /// the camera back out.
    /// </summary>
    bool colstay,  camsizedf;
    GameObject score;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        hj = GetComponent<HingeJoint2D>();
    }

    void Update()
    {
        // Caching the speed here means collisions read the speed from before the impact's physics
        // response.
        velocity = rb.velocity.magnitude;

        if (camsizedf || colstay)
        {
            // Eases toward size 8; camsizedf clears at 7.8 or above, but colstay keeps the easing
            // on while the part rests on "earth".
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 8f, 5f * Time.deltaTime);

            if (Camera.main.orthographicSize >= 7.8f)
            {
                camsizedf = false;
            }
        }

            // Only the body part reports the end of a round, and only after Interface has set
            // wasKicked. At a speed of 0.5 it marks the round ended; at 2 the mark is cleared
            // again, which restarts Interface's countdown.
            if (velocity <= 0.8f && ScoreStatic.score.wasKicked && isBody)
            {
                ScoreStatic.score.isEnded = true;
            }
            else if (velocity > 0.1f && ScoreStatic.score.wasKicked && isBody)
            {
                ScoreStatic.score.isEnded = false;
            }

        // A head whose hinge was disabled by a severing hit emits particles. The Lerp uses fixed
        // ends, so at a deltaTime of 0.016 the rate is 150 − 100 × 0.032 = 146.8.
        if(isHead == true && hj.enabled == false)
        {
            var vfx = GetComponent<ParticleSystem>();

            vfx.enableEmission = true;

            vfx.emissionRate = Mathf.Lerp(150f, 50f, 2f * Time.deltaTime);
            rb.angularDrag = 0f;
            vfx.gravityModifier = Mathf.Lerp(vfx.gravityModifier, 0.5f, 4f * Time.deltaTime);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {

        // The ragdoll root is this part's parent; the bone effect below reads its first 11
        // children.
        GameObject ragdoll = rb.gameObject.transform.parent.gameObject;

        // Severing: fast enough and not resting on "earth". Time runs at 0.1 for slowTime 2, the
        // hinge is disabled to free the part, and every part but the body shows go.
        if (velocity >= meatInt && !colstay)
        {
            if (col.gameObject.tag == "earth" || col.gameObject.tag == "thorns")
            {
                slowTime = 2f;

                Time.timeScale = 0.1f;
                StartCoroutine("stay");
                hj.enabled = false;
                if (!camsizedf && hj.enabled && Camera.main.orthographicSize <= 2.2f)
                {
                    camsizedf = true;
                }

                if (!isBody)
                {
                    go.SetActive(true);
                }
            }
        }

        // A hit on a "pruzh" object above speed 3 plays the bounce sound.
        if (velocity > 3f && !colstay)
        {
            if (col.gameObject.tag == "pruzh")
            {
                AudioController.play(2);
            }
        }

        if (velocity > 3f && !colstay)
        {
            if (col.gameObject.tag == "earth" || col.gameObject.tag == "vert" || col.gameObject.tag == "shar")
            {

                // Save.wasSound is static, so it lets only one hit sound play across all parts
                // until noSound clears it 1 s later.
                if (velocity >= 8f && !Save.wasSound)
                {
                    AudioController.play(1);
                    Save.wasSound = true;
                    StartCoroutine("noSound");
                }

                slowTime = 1f;

                if (velocity >= 15f)
                {
                    // A severing hit above has already started the longer 0.1 slow motion.
                    if (Time.timeScale > 0.1f)
                    {
                        Time.timeScale = 0.5f;
                        StartCoroutine("stay");
                    }

                    // A single Lerp step toward size 4 inside a collision callback; reaching 4.2
                    // or less sets camsizedf, which makes Update ease back to 8.
                    if (!camsizedf) { 
                        Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 4f, 3f * Time.deltaTime);

                        if (Camera.main.orthographicSize <= 4.2f)
                        {
                            camsizedf = true;
                        }
                    }

                    GameObject bone;

                    // Both branches show this part's child 1 for 1 s; the head scores 5 × speed,
                    // other parts 2 ×. Speed is truncated first: 17.9 gives 17, so the head adds
                    // 85.
                    if (isHead)
                    {
                        bone = rb.gameObject.transform.GetChild(1).gameObject;
                        bone.SetActive(true);
                        StartCoroutine(deleteBone(bone));
                        ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 5);
                        ScoreStatic.score.perelom += 1;
                    }
                    else
                    {
                        bone = rb.gameObject.transform.GetChild(1).gameObject;
                        bone.SetActive(true);
                        StartCoroutine(deleteBone(bone));
                        ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 2);
                        ScoreStatic.score.perelom += 1;
                    }

                    // Shows child 0 of each of the ragdoll's first 11 children for 1 s, so the
                    // root needs at least 11 children.
                    for (int i = 0; i < 11; i++)
                    {
                        bone = ragdoll.gameObject.transform.GetChild(i).transform.GetChild(0).gameObject;
                        bone.SetActive(true);
                        StartCoroutine(deleteBone(bone));

                    }

                }

                // These four checks run on every scoring hit over speed 3, on top of the bonus
                // above. A head at speed 20 thus adds 100 + 40 = 140 and counts one perelom and
                // one ushib.
                if (isLeg1 || isLeg2)
                {
                    ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 1);
                    ScoreStatic.score.ushib += 1;
                }

                if (isHand1 || isHand2)
                {
                    ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 1);
                    ScoreStatic.score.ushib += 1;
                }

                if (isHead)
                {
                    ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 2);
                    ScoreStatic.score.ushib += 1;
                }

                if (isBody)
                {
                    ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 1);
                    ScoreStatic.score.ushib += 1;
                }

            }
        }

        // "thorns" runs its own scoring, separate from the "earth" block, with higher weights.
        if (velocity > 3f && !colstay)
        {
            if (col.gameObject.tag == "thorns")
            {
                slowTime = 1f;

                if (velocity >= 15f)
                {
                    if (Time.timeScale > 0.1f)
                    {
                        Time.timeScale = 0.5f;
                        StartCoroutine("stay");
                    }

                    if (!camsizedf)
                    {
                        Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 4f, 3f * Time.deltaTime);

                        if (Camera.main.orthographicSize <= 4.2f)
                        {
                            camsizedf = true;
                        }
                    }

                    if (isLeg1 || isLeg2)
                    {
                        ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 25);
                        ScoreStatic.score.perelom += 1;
                    }

                    if (isHand1 || isHand2)
                    {
                        ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 25);
                        ScoreStatic.score.perelom += 1;
                    }

                    // The head scores 75 × speed and gets a "redScull" child with zero local
                    // rotation and unit scale, e.g. speed 16 adds 1200 here and 400 below.
                    if (isHead)
                    {
                        ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 75);
                        ScoreStatic.score.perelom ++;

                        GameObject scull = Resources.Load("redScull") as GameObject;
                        GameObject clone = Instantiate(scull, rb.gameObject.transform.position, Quaternion.identity) as GameObject;
                        clone.gameObject.transform.parent = rb.gameObject.transform;
                        clone.gameObject.GetComponent<Transform>().localRotation = Quaternion.Euler(0, 0, 0);
                        clone.gameObject.GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);

                    }

                    if (isBody)
                    {
                        ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 25);
                        ScoreStatic.score.perelom += 1;
                    }

                }

                if (isLeg1 || isLeg2)
                {
                    ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 15);
                    ScoreStatic.score.ushib += 1;
                }

                if (isHand1 || isHand2)
                {
                    ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 15); 
                    ScoreStatic.score.ushib += 1;
                }

                if (isHead)
                {
                    ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 25);
                    ScoreStatic.score.ushib += 1;
                }

                if (isBody)
                {
                    ScoreStatic.score.scoreInt = ScoreStatic.score.scoreInt + ((int)velocity * 25);
                    ScoreStatic.score.ushib += 1;
                }

            }
        }

        // Updated after every collision, so Interface.onEndGame can add the latest total to
        // Save.score.
        Save.levelScore = ScoreStatic.score.scoreInt;
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "earth")
        {
            colstay = true;
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "earth")
        {
            colstay = false;
        }
    }

    /// <summary>
    /// Each Game instance writes the total and one "lvl" key per playable scene. enteredLvls must
    /// hold at least sceneCountInBuildSettings − 1 entries.
    /// </summary>
    void OnApplicationQuit()
    {
        Debug.Log(Save.score);
        PlayerPrefs.SetInt("sv", Save.score);
        for (int lvl = 0; lvl < SceneManager.sceneCountInBuildSettings - 1; lvl++)
        {
            PlayerPrefs.SetInt("lvl" + lvl, Save.enteredLvls[lvl]);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Restores normal time after slowTime. Any later stay coroutine still waiting also resets it,
    /// ending a newer slow motion early.
    /// </summary>
    IEnumerator stay()
    {
        yield return new WaitForSeconds(slowTime);
        Time.timeScale = 1f;
        StopCoroutine("stay");
    }

    /// <summary>
    /// Hides a shown bone after 1 scaled second, so during slow motion it stays visible longer in
    /// real time.
    /// </summary>
    IEnumerator deleteBone(GameObject bone)
    {
        yield return new WaitForSeconds(1f);
        bone.SetActive(false);
        StopCoroutine("deleteBone");
    }

    IEnumerator noSound()
    {
        yield return new WaitForSeconds(1f);
        Save.wasSound = false;
        StopCoroutine("noSound");
    }
}
