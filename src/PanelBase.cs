/*
 * Base panel that stores its starting local position in Awake and offers empty virtual show and
 * hide methods.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour {
    protected Vector3 initPos;

    void Awake()
    {
        initPos = transform.localPosition;
    }

    void Start () {
		
	}

    public virtual void ShowPanel()
    {        
         
    }

    public virtual void HidePanel()
    {

    }
}
