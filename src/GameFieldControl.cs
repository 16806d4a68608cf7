/*
 * Raises OnPlayerKicked with the object of any collider leaving this field's trigger, so listeners
 * can respawn and score it.
 */
using UnityEngine;

public class GameFieldControl : MonoBehaviour 
{
    public delegate void PlayerOutEvent(GameObject playerOut);

    public event PlayerOutEvent OnPlayerKicked = delegate { };

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    void OnTriggerExit2D(Collider2D other)
    {
        DebugUtils.Log(other.transform.name + " is out!");

        OnPlayerKicked(other.gameObject);
    }
}
