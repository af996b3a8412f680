using UnityEngine;

/// <summary>
/// Tracks whether something stands in this trigger volume, so spawning can pick a free point.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public bool Occupied = false;
    public string Occupier;
    int inside;
	
	
	void Start () {
	
	}
	

	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {        
        // The last object to enter becomes the occupier, replacing any earlier one.
        Occupier = other.name;
        Occupied = true;
        inside++;
       
    }

    void OnTriggerExit(Collider other)
    {
        // Only the last object to leave frees the point, so one leaving while another stays
        // does not free it.
        if (--inside <= 0)
        { 
            Occupier = string.Empty;
            Occupied = false;
        }
    }
}
