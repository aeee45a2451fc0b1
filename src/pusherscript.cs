using UnityEngine;

/// <summary>
/// Zone that pushes the player sideways at push_speed while inside it.
/// </summary>
public class pusherscript : MonoBehaviour
{
    public float push_speed;
}
