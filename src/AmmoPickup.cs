using UnityEngine;

public class AmmoPickup : Pickup
{
	[SerializeField]
	private AmmoRef ammoType;
    [SerializeField] 
    private int amount;
    [SerializeField]
    private float timeToRespawn;

    [SerializeField]
    private string uniqueID;
    private float _time = 0.0f;

	protected override void Start () {
        base.Start();
	}

    protected override void Update() {
        if (pickedUp) {
            // The timer runs while the pickup is hidden. Its collider and renderers are turned off
            // rather than the object, so this Update keeps running until it comes back.
            _time += Time.deltaTime;
            GetComponent<Collider>().enabled = false;
            foreach (Renderer r in GetComponentsInChildren<Renderer>()) { r.enabled = false; }

            if (_time >= timeToRespawn)
            {
                pickedUp = false;
            }
        }
        else
        {
            GetComponent<Collider>().enabled = true;
            foreach (Renderer r in GetComponentsInChildren<Renderer>()) { r.enabled = true; }
            _time = 0;
        }
    }

    protected override void collected()
    {
        base.collected();
        playerinv.addAmmo(ammoType.sort, amount);
    }
}
