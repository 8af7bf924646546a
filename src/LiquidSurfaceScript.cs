/*
 * Animates a liquid surface and decides whether the player can stand on it. Update scrolls the
 * main texture and fetches the player again; on each frame of contact the collider is made solid
 * if surfaceWalk is set, otherwise it becomes a trigger and the player dies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LiquidSurfaceScript : MonoBehaviour
{
    [SerializeField][Range(0.5f,50f)] private float speed = 2.5f;
    private PlayerMovment pm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        pm = GameObject.Find("Player").GetComponent<PlayerMovment>();

        // At speed 2.5 the offset reaches -10 after four seconds, scrolling the texture along V.
        float offset = Time.time * speed;
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, -offset));
    }

    private void OnTriggerStay(Collider other)
    { 
        collisionCode(other.gameObject);
    }

    private void OnCollisionStay(Collision collision)
    {
        collisionCode(collision.gameObject);
    }

    private void collisionCode(GameObject go)
    {
        try
        {
            if (go == pm.gameObject)
            {
                if (pm.surfaceWalk)
                {
                    GetComponent<Collider>().isTrigger = false;
                }
                else
                {
                    GetComponent<Collider>().isTrigger = true;
                    pm.die();
                }
            }
        }
        catch { }
    }
}
