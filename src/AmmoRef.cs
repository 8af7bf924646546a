/*
 * Data asset for one kind of ammo; ranged_extenshion fires its prefab and AmmoPickup credits its
 * sort.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Ammo Reference", menuName = "ScriptableObjects/Ammo Reference", order = 2)]
public class AmmoRef : ScriptableObject
{
    public string ammoName;
    public GameObject prefab;
    public Sprite icon;
	public GameManager.ammosort sort;
}
