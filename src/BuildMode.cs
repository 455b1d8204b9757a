/*
 * While takeBuild is set, the object is moved each frame to the mouse position in world space;
 * takePos and NottakePos switch that on and off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BuildMode : MonoBehaviour
{
    public bool takeBuild;
    private Transform mmPos;

    void Start()
    {
        mmPos = gameObject.GetComponent<Transform>();
    }

    void Update()
    {
        if (takeBuild)
        {
            // Input.mousePosition has a z of 0, so adding 10 places the point ten units in front
            // of the main camera.
            mmPos.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z + 10.0f));
        }
    }

    public void takePos()
    {
        takeBuild = true;
    }

    public void NottakePos()
    {
        takeBuild = false;
    }
}
