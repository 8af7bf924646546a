/*
 * Inspector-created asset holding one gun's name, prefab, weapon component, icon and sort.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Weapon Reference", menuName = "ScriptableObjects/Gun Reference", order = 1)]
public class GunRef : ScriptableObject {
    public string gunName;
    public GameObject prefab;
    public weapon gun;
    public Sprite icon;
    public GameManager.gunsort sort;
}
