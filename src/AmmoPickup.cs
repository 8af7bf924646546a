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
        // The timer is never reset, so after the first respawn time has passed a later pickup
        // comes back on the very next frame.
        _time += Time.deltaTime;
        if (pickedUp) {
            // Deactivating the object also stops its Update, so this branch runs only once while
            // it stays inactive.
            gameObject.SetActive(false);

            if (_time >= timeToRespawn)
            {
                pickedUp = false;
            }
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    protected override void collected()
    {
        base.collected();
        playerinv.addAmmo(ammoType.sort, amount);
    }
}
