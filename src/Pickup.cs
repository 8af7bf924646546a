using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Pickup : MonoBehaviour
{
    public bool pickedUp;

    //refer to the player's inventory
    protected invSavable playerinv;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        playerinv = FindAnyObjectByType<NewInv>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        //hide the pickup once it has been collected
        if (pickedUp)
        {
            // Once the object is inactive, Unity stops calling Update here, so clearing pickedUp
            // alone will not show it again.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Only the player's contact collects.
        if (collision.gameObject.CompareTag("Player")) { collected(); }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player")) { collected(); }
    }

    ///<summary>
    ///Marks the pickup as collected
    ///</summary>
    protected virtual void collected()
    {
        pickedUp = true;
    }
}
