/*
 * Closes this popup, and can also ask MenuManager to open the chest screen.
 */
using UnityEngine;

public class UIDailyRewards : MonoBehaviour
{
	// Use this for initialization
	private void OnEnable()
	{
	}

	public void ClosePopup()
	{
		gameObject.SetActive(false);
	}

	public void GoToChest()
	{
		ClosePopup();
		MenuManager.Get.GoToChest();
	}
}
