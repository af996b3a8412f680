using UnityEngine;

/// <summary>
/// The third-person camera component on a character's camera; the spawners switch it off on NPCs
/// and bots.
/// </summary>
public class TP_Camera : MonoBehaviour
{
}
