using UnityEngine;

/// <summary>
/// Removes whatever enters this trigger, such as cut pieces falling off the stack.
/// </summary>
public class trashScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
}
