using UnityEngine;

/// <summary>
/// Zone that sets the player's target roll to change_to while inside it.
/// </summary>
public class rotation_changer : MonoBehaviour
{
    public float change_to;
}
