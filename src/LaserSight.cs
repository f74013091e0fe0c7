using UnityEngine;

/// <summary>
/// The laser sight on a weapon's bullet anchor; the menus only switch it off.
/// </summary>
public class LaserSight : MonoBehaviour
{
}
