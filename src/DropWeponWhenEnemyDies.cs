using UnityEngine;

public class DropWeponWhenEnemyDies : MonoBehaviour
{
    [SerializeField]
    private GameObject weponToDrop;
    [SerializeField]
    private GameObject enemy;
    GameObject wpn;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The enemy counts as dead once it is inactive in the hierarchy.
        if (!enemy.activeInHierarchy) {
            // wpn guards against spawning one drop per frame, so only a single weapon is dropped.
            if (wpn == null) {
                wpn = Instantiate(weponToDrop, enemy.transform.position, enemy.transform.rotation);
            }
        }
    }
}
