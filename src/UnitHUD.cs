using UnityEngine;

/// <summary>
/// Keeps a HUD element at its target's position, so it stays with its city or pad.
/// </summary>
public class UnitHUD : MonoBehaviour {
	public Transform target;

	// LateUpdate, so the element follows the target after it has moved this frame.
	void LateUpdate () {
		transform.position = target.position;
	}
}
