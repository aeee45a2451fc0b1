using UnityEngine;

/// <summary>
/// Holds the run's state: speed, distance travelled, the bought upgrades and game over; switches the
/// music to gameplay when the run starts and back to the intro on game over.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public bool gameOver;
    public float game_speed, distance, playerRotationUpgrade;
    public int playerShieldUpgrade;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        MusicManager.instance.change_music("gameplay");
    }

    public void game_over()
    {
        gameOver = true;
        MusicManager.instance.change_music("intro");
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameOver)
        {
            distance += game_speed * Time.deltaTime;
        }
    }
}
