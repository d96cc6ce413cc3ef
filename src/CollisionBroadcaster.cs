/*
 * Logs each collision enter and exit and forwards it upward as OnCollisionBroadcastEnter or
 * OnCollisionBroadcastExit to this object and its parents.
 */
using UnityEngine;

public class CollisionBroadcaster : MonoBehaviour {

	public void OnCollisionEnter(Collision collision){
		Debug.Log("COLLLIDE ENTER");
		gameObject.SendMessageUpwards("OnCollisionBroadcastEnter", collision);
	}
	public void OnCollisionExit(Collision collision){
		Debug.Log("COLLLIDE EXIT");
		gameObject.SendMessageUpwards("OnCollisionBroadcastExit", collision);
	}
}
