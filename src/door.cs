/*
 * Swings doorOBJ toward 90 degrees of yaw when mode.get() is true and back to identity otherwise,
 * easing a little each frame in world space.
 */
using UnityEngine;

public class door : MonoBehaviour 
{
    Quaternion newRotation = Quaternion.identity;
    public GameObject doorOBJ;
    public void mode(toggle mode) {
        if(mode.get())
        {
            newRotation = Quaternion.Euler(0, 90, 0);
            return;
        }
        newRotation = Quaternion.identity;
    }


    void Update()
    {
        doorOBJ.transform.rotation = Quaternion.Lerp(doorOBJ.transform.rotation, newRotation, Time.deltaTime * 15f);
    }
}
