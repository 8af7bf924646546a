/*
 * Spawns a random tree prefab from Resources/Trees as a child of this placer, scaled up
 * twelvefold, and keeps the placer snapped to the ground below it. A placer reuses an array
 * already loaded by another placer instead of loading its own.
 */
using UnityEngine;

public class PlaceTree : MonoBehaviour
{
	private GameObject[] trees;
	private Transform target;
	private PlaceTree[] others;

	private bool hasTrees {get{return loaded;}}
	private bool loaded;

	private GameObject selfTree;
	void Start()
	{
		others = FindObjectsOfType<PlaceTree>();
		foreach(PlaceTree p in others)
		{
			if(p!= this)
			{
				// Each other placer is checked in turn, so the last one found decides whether the
				// array is copied or loaded again.
				if(p.hasTrees)
				{
					trees = p.trees;
				}
				else
				{
					trees = Resources.LoadAll<GameObject>("Trees");
					loaded = true;
				}
			}
		}
		if(trees == null)
		{
			trees = Resources.LoadAll<GameObject>("Trees");
			loaded = true;
		}

		selfTree = Instantiate(trees[Random.Range(0,trees.Length)],transform.position,Quaternion.identity);
		// The tree is a child of the placer, so it follows the placer onto the ground.
		selfTree.transform.parent = transform;
		selfTree.transform.localScale = new Vector3(selfTree.transform.localScale.x*12f,selfTree.transform.localScale.y*12f,selfTree.transform.localScale.z*12f);
	}

	void Update()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity))
		{
			target = hit.transform;
			// The forward axis is the cross of the placer's right axis and the ground normal, so
			// it runs along the slope.
			transform.rotation = Quaternion.LookRotation(Vector3.Cross(transform.TransformDirection(Vector3.right), hit.normal));
			// Snaps to the point that was hit, lifted 0.2 units.
			transform.position = hit.point + new Vector3(0, 0.2f, 0);
		}	
	}
}
