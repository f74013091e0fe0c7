/*
 * Holds a reference to the object that marks a skin as new.
 */
using UnityEngine;

public class SkinNew : MonoBehaviour {
	public GameObject IsNew;

}
