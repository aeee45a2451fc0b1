/*
 * Moves the spider each physics step and handles what it touches. FixedUpdate drives it along its
 * negative forward axis at GameManager's game_speed and turns it by turn_speed times
 * PlayerControl's turn_input. It also lifts and banks the spider by its sideways offset and plays
 * lean animations and water effects from direction. Trigger callbacks spend shield lives, grant
 * short invincibility, collect coins, apply side pushes and end the run, which game_over completes
 * after a short delay.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public static PlayerScript Instance;
    public float speed, turn_speed, pushed_speed = 5f;

    public string direction = "none";

    public ParticleSystem[] water_effect;

    public GameObject coin_effect;

    private float step = 12f;
    bool started;

    public float amplitude = 0.5f;
    public float frequency = 1f;

    private Vector3 posOffset = new Vector3();
    private Vector3 tempPos = new Vector3();
    public GameObject[] spiders;

    public ParticleSystem lvl_up_effect, invinsible_shield;

    Animation Spider_animation;

    float side_push, side_move, t_speed, dead_delay = 0.55f, inv_delay = 1f;

    bool dead;

    public float target_z_rto;
    public bool invinsible;
    public int lifes;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        // lifes counts hits absorbed before death: with a shield upgrade of 2, the third
        // deathtrigger ends the run.
        lifes = GameManager.instance.playerShieldUpgrade;
        choose_spider();
        started = true;
        posOffset = transform.position;
    }

    void choose_spider()
    {
        for (int i = 0; i < spiders.Length; i++)
        {
            if (UserData.Instance.spider_choosen == i)
            {
                spiders[i].SetActive(true);
            }
            else
            {
                spiders[i].SetActive(false);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // deathtrigger hits are ignored during invincibility; otherwise each costs a life plus one
        // second of invincibility. deathtrigger2 below kills regardless of lifes or invincibility.
        if (other.gameObject.tag == "deathtrigger" && !invinsible)
        {
            if (lifes <= 0)
            {
                dead_delay = 0.55f;
                PlayerAnimation.Instance.change_player_state("fail");
                // gameOver stops movement at once, while game_over is called only from FixedUpdate
                // after dead_delay (0.55 s) runs out.
                GameManager.instance.gameOver = true;

                MusicManager.instance.play_sound("gameOver");
                dead = true;
            }
            else
            {
                lifes--;
                inv_delay = 1f;
                invinsible = true;
                MusicManager.instance.play_sound("invinsible");
            }

        }
        if (other.gameObject.tag == "deathtrigger2")
        {
            dead_delay = 0.55f;
            PlayerAnimation.Instance.change_player_state("fail");
            GameManager.instance.gameOver = true;

            MusicManager.instance.play_sound("gameOver");
            dead = true;
        }
        if (other.gameObject.tag == "coin" && !invinsible)
        {
            MusicManager.instance.play_sound("coin");

            UserData.Instance.add_coin();
            Instantiate(coin_effect, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
            PlayerAnimation.Instance.change_player_state("coin");

        }
    }

    private void OnTriggerStay(Collider other)
    {

        // Refreshed every physics step inside a pusher; OnTriggerExit resets side_push and
        // target_z_rto to zero.
        if (other.gameObject.tag == "pusher")
        {
            Debug.Log("Pushing");
            side_push = other.gameObject.GetComponent<pusherscript>().push_speed;



        }

        if (other.gameObject.tag == "RotationControl")
        {
            target_z_rto = other.gameObject.GetComponent<rotation_changer>().change_to;
        }
    }

    private void OnTriggerExit(Collider other)
    {

        if (other.gameObject.tag == "RotationControl")
        {
            target_z_rto = 0f;
        }

        if (other.gameObject.tag == "pusher")
        {
            side_push = 0f;


        }
    }

    public void lvl_up()
    {
        lvl_up_effect.Emit(100);
    }

    /// <summary>
    /// Moves to the nearest object tagged respawn, so at least one must exist or target stays null;
    /// mindistance 0 means none has been checked yet. Facing resets to yaw 180, and one second of
    /// invincibility covers the return.
    /// </summary>
    public void revive_spider()
    {
        GameObject[] respawns = GameObject.FindGameObjectsWithTag("respawn");
        Transform target = null;
        float mindistance = 0;
        for (int i = 0; i < respawns.Length; i++)
        {
            float distance = Vector3.Distance(respawns[i].transform.position, transform.position);
            if (mindistance == 0 || distance < mindistance)
            {
                mindistance = distance;
                target = respawns[i].transform;
            }
        }

        transform.position = target.position;
        transform.eulerAngles = new Vector3(0, 180f, 0);
        inv_delay = 1f;
        invinsible = true;
        dead = false;
        PlayerAnimation.Instance.change_player_state("coin");
    }



    // Update is called once per frame
    void FixedUpdate()
    {
        if (dead)
        {
            dead_delay -= Time.deltaTime;
            if (dead_delay <= 0f)
            {
                dead = false;
                GameManager.instance.game_over();
            }

        }

        // Emits one shield particle per step while the inv_delay countdown lasts.
        if (invinsible)
        {
            invinsible_shield.Emit(1);
            inv_delay -= Time.deltaTime;
            if (inv_delay <= 0f)
            {
                invinsible = false;
            }
        }

        if (started)
        {

            if (!GameManager.instance.gameOver)
            {
                // Banks the spider by -5 degrees per unit of x and keeps the current yaw: x = 2
                // gives z = -10.
                transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, transform.position.x * 5f * -1f);

                // turn_speed grows more negative by playerRotationUpgrade / 10 each step until it
                // passes -30, so turning quickens during a run; turn_input then picks the side.
                if (turn_speed > -30)
                {
                    turn_speed -= GameManager.instance.playerRotationUpgrade / 10;
                }
                t_speed = turn_speed * Time.deltaTime * GetComponent<PlayerControl>().turn_input;

                speed = -GameManager.instance.game_speed;

                Vector3 targetPos = transform.position + transform.forward * speed * Time.deltaTime;
                // Height follows the sideways offset (x = 9 gives y = 2), and MoveTowards caps the
                // whole move at step, 12 units per second.
                targetPos.y = Mathf.Abs(transform.position.x) / 4.5f;
                targetPos += transform.right * side_push * (pushed_speed * Time.deltaTime);
                transform.position = Vector3.MoveTowards(transform.position, targetPos, step * Time.deltaTime);

                transform.Rotate(0, t_speed, 0);

                water_effect[0].Emit(2);

                // water_effect needs at least three entries: 0 always plays, 2 plays for left and
                // 1 for right.
                if (direction == "left")
                {
                    PlayerAnimation.Instance.change_player_state("lean_left");
                    water_effect[2].Emit(2);
                    side_move = 2f;
                }
                else if (direction == "right")
                {
                    PlayerAnimation.Instance.change_player_state("lean_right");
                    water_effect[1].Emit(2);
                    side_move = -2f;
                }
                else
                {
                    PlayerAnimation.Instance.change_player_state("idle");
                    side_move = 0f;
                }

            }
        }

    }
}
