/*
 * Base for UI items that fills SelfGO and SelfTF with its own GameObject and Transform when no
 * reference was assigned.
 */
using UnityEngine;

public class BaseUIItem : MonoBehaviour 
{

    public GameObject SelfGO;
    public Transform SelfTF;

    // Use this for initialization
    public virtual void Awake () {
        if (SelfGO == null) {
            SelfGO = this.gameObject;
        }
        if (SelfTF == null) {
            SelfTF = this.transform;
        }      
    }
	
	public virtual void Start () 
    {
	
	}
}
