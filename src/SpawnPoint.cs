using UnityEngine;

/// <summary>
/// Tracks whether something stands in this trigger volume, so spawning can pick a free point.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public bool Occupied = false;
    public string Occupier;
	
	
	void Start () {
	
	}
	

	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {        
        // The last object to enter becomes the occupier, replacing any earlier one.
        Occupier = other.name;
        Occupied = true;
       
    }

    void OnTriggerExit(Collider other)
    {
        // Only the recorded occupier clears the point, so other objects leaving do not free it.
        if (other.name == Occupier)
        { 
            Occupier = string.Empty;
            Occupied = false;
        }
    }
}
