using UnityEngine;

public class RotateTornado : MonoBehaviour
{
    public float rotationSpeed = 30f; // Adjust this to control the rotation speed.

    void Update()
    {
        // Multiplying by deltaTime makes the spin rate degrees per second, independent of frame
        // rate.
        transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime, Space.World);
    }
}
