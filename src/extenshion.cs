/*
 * Base for enemy behaviours: Start fetches master, so subclasses call base.Start before touching
 * it, then override execute and canExecute, which by default do nothing and allow running.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBase_extenshion))]
public class extenshion : MonoBehaviour
{
    protected GameManager.extenshionType type;
    protected EnemyBase_extenshion master;

    public GameManager.extenshionType getType { get { return type; }}
    public EnemyBase_extenshion getMaster { get { return master; } }
    // Start is called before the first frame update
    protected virtual void Start() {
		master = GetComponent<EnemyBase_extenshion>();
	}
	public virtual void execute(int lvl) { }
    public virtual bool canExecute() { return true; }
}
