/*
 * Turns this object every frame to look at the object found by tag in Start; if no object was
 * found, it stays still.
 */
using UnityEngine;

public class FacePlayer : MonoBehaviour {
    GameObject target;
    protected string targetTag = "Player";

    protected virtual void Start() {
        target = GameObject.FindWithTag(targetTag);
    }

    protected virtual void Update() {
        if (target != null) {
            transform.LookAt(target.transform);
        }
    }
}
