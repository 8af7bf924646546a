/*
 * Draws a 0.05-unit cube gizmo at this object's position; nothing happens at runtime.
 */
using UnityEngine;

public class IKarm_hologram : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.DrawCube(transform.position, new Vector3(0.05f, 0.05f, 0.05f));
    }
}
