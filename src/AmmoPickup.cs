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
        // Its collider and renderers are hidden rather than the object, so this Update keeps
        // running until it comes back.
        GetComponent<Collider>().enabled = !pickedUp;
        foreach (Renderer r in GetComponentsInChildren<Renderer>()) { r.enabled = !pickedUp; }
        if (pickedUp) {
            // The timer runs while the pickup is hidden.
            _time += Time.deltaTime;

            if (_time >= timeToRespawn)
            {
                pickedUp = false;
            }
        }
        else
        {
            _time = 0;
        }
    }

    protected override void collected()
    {
        base.collected();
        playerinv.addAmmo(ammoType.sort, amount);
    }
}
