/*
 * Keeps the newest player plane in a static slot, which is cleared only when that same plane is
 * destroyed. OpenPet replaces whatever sits under the anchor1 and anchor2 children with a fresh
 * copy of the saved fight pet's prefab. A FightPet value of 0, or no value at all, means no pet
 * and changes nothing.
 */
using UnityEngine;

/// <summary>
/// The player's plane in a fight; OpenPet shows the fight pet from "FightPet" on its anchors.
/// </summary>
public class TPPlayerPlane : MonoBehaviour
{
    public static TPPlayerPlane playerPlane;

    void Awake()
    {
        playerPlane = this;
    }

    public void OpenPet()
    {
        int petId = PlayerPrefs.GetInt("FightPet", 0);
        if (petId == 0)
        {
            return;
        }
        Object obj = Resources.Load("Prefabs/Plane/PlayerPlane/UIBullet/PetPlane" + petId);
        foreach (string anchorName in new string[] { "anchor1", "anchor2" })
        {
            Transform anchor = transform.FindChild(anchorName);
            for (int i = 0; i < anchor.childCount; i++)
            {
                Destroy(anchor.GetChild(i).gameObject);
            }
            GameObject pet = Instantiate(obj) as GameObject;
            pet.transform.parent = anchor;
            pet.transform.localPosition = Vector3.zero;
        }
    }

    void OnDestroy()
    {
        if (playerPlane == this)
        {
            playerPlane = null;
        }
    }
}
