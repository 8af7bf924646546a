/*
 * Toggles the player between standing and crouching: each frame GameManager.Crouch is true flips
 * the state, resizing the capsule collider at once while the head eases toward the crouch or
 * standing marker.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(PlayerMovment))]

public class ColliderSwitcher : MonoBehaviour
{
    public Transform crouchPosition;
    public Transform headposition;
    CapsuleCollider character;
    PlayerMovment playerMovment;
    Transform head;
    bool crouching;
    void Start()
    {
        playerMovment = GetComponent<PlayerMovment>();
        head = playerMovment.GetHead;
        character = gameObject.GetComponent<CapsuleCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        
        if (crouching)
        {
            // A factor of deltaTime*10 closes about a sixth of the remaining gap per frame at 60
            // fps.
            head.transform.position = Vector3.Lerp(head.transform.position, crouchPosition.position, Time.deltaTime * 10f);
            if (GameManager.Crouch) {
            	crouching = false;
            	// Height 2 with centre 0 and height 1 with centre -0.5 both put the capsule's
            	// bottom at -1, so the feet stay put.
            	character.height = 2;
            	character.center = Vector3.zero;
            }
		}
        else
        {
        	try{
        		head.transform.position = Vector3.Lerp(head.transform.position, headposition.position, Time.deltaTime * 10f);
        	}
        	catch{
        		head.transform.position = headposition.position;
        	}
            
            if (GameManager.Crouch)
            {
                crouching = true;
                character.height = 1;
            	character.center = new Vector3(0,-0.5f,0);
            }
        }
    }
}
