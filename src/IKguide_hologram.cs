/*
 * Draws a 0.05-radius sphere gizmo at this object's position; nothing happens at runtime.
 */
using UnityEngine;

public class IKguide_hologram : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 0.05f);
    }
}
