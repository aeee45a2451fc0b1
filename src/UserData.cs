using UnityEngine;

/// <summary>
/// The player's saved progress: the chosen spider, each spider's level and the coins collected.
/// </summary>
public class UserData : MonoBehaviour
{
    public static UserData Instance;
    public int spider_choosen, coins;
    public int[] spiders_level;

    void Awake()
    {
        Instance = this;
    }

    public void AdvanceLvl(int spider)
    {
        spiders_level[spider]++;
    }

    public void add_coin()
    {
        coins++;
    }
}
