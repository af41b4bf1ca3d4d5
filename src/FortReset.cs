/*
 * Calls the assigned TankMerge's OnResetBtn when a mouse press that began on this object's
 * collider is released.
 */
using UnityEngine;

public class FortReset : MonoBehaviour {
	public TankMerge tankMerge;
	void OnMouseUp()
	{
		tankMerge.OnResetBtn();
	}
}
