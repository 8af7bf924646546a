/*
 * Drives an enemy's Animator through one public method per state, each of which first clears every
 * trigger and then sets a single one, so only the newest request is pending. Callers include
 * ExplosiveRetreat_extenshion with explode, melee_extenshion with attacking and ranged_extenshion
 * with shooting.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(EnemyBase_extenshion))]
public class extenshion_animator : MonoBehaviour
{
    Animator animator;
    void Start()
    {
        // Searches this object first and then its children, so an Animator on a child model is
        // found too.
        animator = GetComponentInChildren<Animator>();
    }
    void resettriggers()
    {
        // A trigger stays set until a transition consumes it, so stale requests are cleared before
        // each new one.
        animator.ResetTrigger("idle");
        animator.ResetTrigger("walking");
        animator.ResetTrigger("attacking");

        // The rest are cleared inside try, so any failure among them still leaves the first three
        // reset.
        try
        {
            animator.ResetTrigger("explode");
            animator.ResetTrigger("sprinting");
            animator.ResetTrigger("shooting");
            animator.ResetTrigger("die");
            animator.ResetTrigger("hit");
            animator.ResetTrigger("jump");
            animator.ResetTrigger("land");
            animator.ResetTrigger("fall");
            animator.ResetTrigger("climb");
            animator.ResetTrigger("climbIdle");
            animator.ResetTrigger("climbEnd");
            animator.ResetTrigger("climbStart");
        } catch { }
    }
    /// <summary>
    /// These methods are reached by name through BroadcastMessage from the enemy and its
    /// extensions, so renaming any of them silently breaks the animations.
    /// </summary>
    public void attacking()
    {
        resettriggers();
        animator.SetTrigger("attacking");
    }
    public void explode()
    {
        resettriggers();
        animator.SetTrigger("explode");
    }
    public void death()
    {
        resettriggers();
        animator.SetTrigger("die");
    }
    public void idle()
    {
        resettriggers();
        animator.SetTrigger("idle");
    }
    public void walking()
    {
        resettriggers();
        animator.SetTrigger("walking");
    }
    /// <summary>
    /// running and death map to the sprinting and die triggers, so method and trigger names differ
    /// here.
    /// </summary>
    public void running()
    {
        resettriggers();
        animator.SetTrigger("sprinting");
    }
    public void hit()
    {
        resettriggers();
        animator.SetTrigger("hit");
    }
    public void jump()
    {
        resettriggers();
        animator.SetTrigger("jump");
    }
    public void land()
    {
        resettriggers();
        animator.SetTrigger("land");
    }
    public void fall()
    {
        resettriggers();
        animator.SetTrigger("fall");
    }
    public void climb()
    {
        resettriggers();
        animator.SetTrigger("climb");
    }
    public void climbIdle()
    {
        resettriggers();
        animator.SetTrigger("climbIdle");
    }
    public void climbEnd()
    {
        resettriggers();
        animator.SetTrigger("climbEnd");
    }
    public void climbStart()
    {
        resettriggers();
        animator.SetTrigger("climbStart");
    }
    public void shooting()
    {
        resettriggers();
        animator.SetTrigger("shooting");
    }
}
