using UnityEngine;

public class NoRetreat_extenshion : extenshion
{
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
		// Has no execute override, so the retreat slot does nothing.
		master.getXpReward += 1;
        type = GameManager.extenshionType.retreat;
    }
}
