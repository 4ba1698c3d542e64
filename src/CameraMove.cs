/*
 * Keeps the camera at the offset from the player captured in Start, reapplied each LateUpdate.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

    public Transform playerTrans;
    Vector3 offset;

	void Start () {
        offset = playerTrans.position - transform.position;
	}
	
	void LateUpdate () {
        transform.position = playerTrans.position - offset;
	}
}
