/*
 * Adds nothing, so it behaves exactly as gunScript.
 */
using UnityEngine;

public class gunScript2shot : gunScript
{
    
}
