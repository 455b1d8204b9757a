/*
 * Sets pushed on each trigger entry: true when the entering collider's parent is tagged "Player",
 * else false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PushScript : MonoBehaviour {

    public bool pushed;

    void Start()
    {
        pushed = false;
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.gameObject.transform.parent.tag == "Player")
        {
            pushed = true;
        }
        else
        {
            pushed = false;
        }
    }
}
