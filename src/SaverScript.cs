/*
 * Marks a save point: every frame it checks a sphere of autoDetectRadius around itself and, for
 * each overlapping collider tagged Player, sets the player's respawn to its own position plus
 * respawnLocation and saves the game, repeating every frame the player stays inside.
 */
using UnityEngine;

public class SaverScript : MonoBehaviour
{
    [Header("Saver Settings")]
    public float autoDetectRadius = 0.05f;
    public Vector3 respawnLocation;
    Collider[] cols;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        cols = Physics.OverlapSphere(this.gameObject.transform.position,autoDetectRadius);
        foreach (Collider col in cols)
        {
            if(col.gameObject.tag == "Player")
            {
                FindObjectOfType<PlayerMovment>().SetRespawnPos(this.gameObject.transform.position + respawnLocation);
                FindObjectOfType<DataPerceptionManager>().SaveGame();
            }
        }
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.blue;
        // Blue marks the respawn point, red the detection sphere.
        Gizmos.DrawWireSphere(this.gameObject.transform.position + respawnLocation, 0.05f);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(this.gameObject.transform.position, autoDetectRadius);
        
    }
}
