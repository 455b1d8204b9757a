/*
 * Plays and stops the game's sounds and shows a short black fade panel, all through static methods
 * that build objects from Resources prefabs. play starts either a one-shot hit or bounce sound or
 * the looping music picked by scene name. showPanel later finds that music by its clone name,
 * destroys it and overlays the fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioController : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Finds the music by name, so it must match the object play created: Instantiate appends
    /// "(Clone)" to the prefab name, giving "menuSnd(Clone)" in "selectLvl" and "mainMenu" and
    /// "gameSnd(Clone)" in every other scene.
    /// </summary>
    public static void showPanel()
    {
        if(Save.mute == false) { 
            string soundPrefab;
            switch (Application.loadedLevelName)
            {
                case "selectLvl":
                    soundPrefab = "menuSnd(Clone)";
                    break;
                case "mainMenu":
                    soundPrefab = "menuSnd(Clone)";
                    break;
                default:
                    soundPrefab = "gameSnd(Clone)";
                    break;
            }

            GameObject snd = GameObject.Find(soundPrefab);
            Destroy(snd);
        }

        GameObject canvas = GameObject.Find("Canvas");
        GameObject blackPan = Resources.Load("blackPnl") as GameObject;
        // The panel goes under the Canvas with its local layout kept (false), so it covers the UI
        // and not world space.
        blackPan = Instantiate(blackPan, canvas.gameObject.transform, false) as GameObject;
        blackPan.gameObject.transform.SetParent(canvas.gameObject.transform);

        // The fade is destroyed 1.6 s later; a scene load started just after this call removes it
        // sooner.
        Destroy(blackPan, 1.6f);
    }

    /// <summary>
    /// A point of 1 picks "hitSnd" and 2 picks "bounceSnd"; 0 or less picks the scene's music, e.g.
    /// "menuSnd" in "mainMenu".
    /// </summary>
    public static void play(int point = 0)
    {
        GameObject canvas = GameObject.Find("Canvas");
        string prefab = null;

        Debug.Log(point);

        if (point > 0)
        {
            switch (point)
            {
                case 1:
                    prefab = "hitSnd";
                    break;

                case 2:
                    prefab = "bounceSnd";
                    break;
            }
        }
        else
        {
            switch (Application.loadedLevelName)
            {
                case "selectLvl":
                    prefab = "menuSnd";
                    break;
                case "mainMenu":
                    prefab = "menuSnd";
                    break;
                default:
                    prefab = "gameSnd";
                    break;
            }
        }

        GameObject prefabSnd = Resources.Load(prefab) as GameObject;
        prefabSnd = Instantiate(prefabSnd, new Vector3(0, 0), Quaternion.identity) as GameObject;
        prefabSnd.gameObject.GetComponent<AudioSource>().volume = 0.3f;
        prefabSnd.gameObject.GetComponent<AudioSource>().Play();

        // Only the two effect sounds are removed after 2 s; the music stays until showPanel
        // destroys it.
        if(prefab == "hitSnd" || prefab == "bounceSnd")
        {
            Destroy(prefabSnd, 2f);
        }
    }
}
