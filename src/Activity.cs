using UnityEngine;

/// <summary>
/// The activity in progress; Activated is on while the player is free to act in it.
/// </summary>
public class Activity : MonoBehaviour
{
    public bool Activated;
}
