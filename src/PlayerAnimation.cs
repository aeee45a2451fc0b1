using UnityEngine;

/// <summary>
/// Plays the player's states as clips on the chosen spider's Animation.
/// </summary>
public class PlayerAnimation : MonoBehaviour
{
    public static PlayerAnimation Instance;

    void Awake()
    {
        Instance = this;
    }

    public void change_player_state(string state)
    {
        GetComponent<PlayerScript>().spiders[UserData.Instance.spider_choosen].GetComponent<Animation>().CrossFade(state);
    }
}
