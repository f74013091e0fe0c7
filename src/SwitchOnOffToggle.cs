/*
 * An empty Unity component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchOnOffToggle : MonoBehaviour {

}
