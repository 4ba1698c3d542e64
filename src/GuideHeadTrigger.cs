/*
 * Slows time to half speed when the guide head touches a collider at least 2 units from the
 * player, and restores normal speed on exit, showing and hiding GuideCtrl's release prompt.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideHeadTrigger : MonoBehaviour {
    private List<Transform> transList = new List<Transform>();

	void Start () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (Vector3.Distance(other.transform.position, PlayerCtrl.Instance.transform.position) < 2) return;
        GuideCtrl.Instance.EnterTrigger(other.transform.position - Camera.main.transform.position);
        Time.timeScale = 0.5f;
    }

    void OnTriggerExit(Collider other)
    {
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
            GuideCtrl.Instance.ExitTrigger();
        }
    }
}
