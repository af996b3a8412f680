using UnityEngine;

/// <summary>
/// Named hooks for scene-specific steps. A screen item's function, or the name of the conversation
/// element just left, sets the flag of that name, which TP_Animator reads.
/// </summary>
public class BespokeUpdate
{
    public static bool handshake;
    public static bool sit;

    public static void PerformBespokeFunction(string function)
    {
        switch (function)
        {
            case "handshake": handshake = true; break;
            case "sit": sit = true; break;
        }
    }

    public static void PerformBespokeUpdateCheck(Element element)
    {
        PerformBespokeFunction(element.Name);
    }
}
