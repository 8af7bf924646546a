/*
 * Works like FacePlayer with the tag set in the Inspector; Ntag is copied before base.Start runs
 * the tag lookup.
 */
using UnityEngine;

public class FaceTarget : FacePlayer
{
    [SerializeField] string Ntag = "";

    protected override void Start() {
        targetTag = Ntag;
        base.Start();
    }

    protected override void Update() {
        base.Update();
    }
}
