using UnityEngine;

/// <summary>
/// Marks a weapon mount of a plane.
/// </summary>
public class TPWeaponMotion : MonoBehaviour
{
}
