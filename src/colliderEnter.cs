using UnityEngine;

/// <summary>
/// The mouse enter and exit handlers take no action.
/// </summary>
public class colliderEnter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnMouseEnter()
    {
    }

    private void OnMouseExit()
    {
    }
}
