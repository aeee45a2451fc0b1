/*
 * Moves a spawner ahead of the player along a winding course and drops a track tile at the
 * spanwer_tile point at a fixed interval. FixedUpdate runs several countdown timers. When the tile
 * timer fires, it instantiates Tiles[0], and the other timers that have expired dress that tile by
 * switching on named children for decoration, anchors, coins and obstacles, or by flipping between
 * tunnel and outside pieces. A separate timer picks a new turn direction and speed, which bend the
 * heading within max_path_curve. GameManager supplies speed and distance, and coin spawns also
 * raise the chosen spider's level through UserData.
 */
using UnityEngine;

public class PathSpawner : MonoBehaviour
{
    public float change_delay = 3, max_path_curve = 30f, coin_spawn_delay = 5f, anchor_delay = 2f, deco_delay =4f,
        obstacle_delay = 10f, change_tunnel_piece = 20f, spawn_rate = 1f, speed, min_turn_speed, max_turn_speed,
        step_speed;
    public string direction_taken = "forward";
    public GameObject[] Tiles;
    public Vector3 current_Rotation;
    public Transform spanwer_tile;

    /// <summary>
    /// Countdowns for the matching public delays; each drops by Time.deltaTime and is reset to its
    /// delay once it reaches zero. a_d is not set in Start, so it starts at 0 and the first spawned
    /// tile gets anchors.
    /// </summary>
    float ch_tun_p, obtsacle_d, deco_d, coin_d, c_d, a_d, s_r, turn_speed;

    Vector3 targetPos;

    string tile_name = "outside";

    bool anchor_ready, deco_ready, obstacle_ready;

    // Start is called before the first frame update
    void Start()
    {
        deco_ready = false;
        obtsacle_d = obstacle_delay;
        deco_d = deco_delay;
        coin_d = coin_spawn_delay;
        ch_tun_p = change_tunnel_piece;
        targetPos = transform.position;
        current_Rotation = transform.eulerAngles;
        s_r = spawn_rate;

        c_d = change_delay;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (!GameManager.instance.gameOver)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            float distance = Vector3.Distance(transform.position, player.transform.position);
            Debug.Log(distance);
            // At 35 units or more from the player the spawner runs 2 slower (for example,
            // game_speed 10 gives 8), so the player closes the gap.
            if (distance < 35f)
            {
                speed = GameManager.instance.game_speed;
            }
            else
            {
                speed = GameManager.instance.game_speed - 2f;
            }

            deco_d -= Time.deltaTime;
            if (deco_d <= 0f)
            {
                deco_d = deco_delay;
                deco_ready = true;
            }

            // targetPos advances at speed, but the transform may move only step_speed per second
            // toward it, so when step_speed is below speed the spawner trails its own target.
            targetPos += transform.forward * speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, targetPos, step_speed * Time.deltaTime);

            // The anchor, coin and tunnel timers keep falling below zero and are tested only when
            // a tile spawns, so each one acts on the first tile after it expires.
            s_r -= Time.deltaTime;
            a_d -= Time.deltaTime;
            coin_d -= Time.deltaTime;
            ch_tun_p -= Time.deltaTime;
            if (s_r <= 0f)
            {
                s_r = spawn_rate;

                GameObject tile = Instantiate(Tiles[0], spanwer_tile.position, spanwer_tile.rotation);

                // Uses tile_name as it stands before this spawn's tunnel timer check further down,
                // so a switch shows from the next tile onward.
                change_tile_type(tile);

                if (deco_ready)
                {
                    deco_ready = false;
                    // r is 1 to 10. On outside tiles Deco3 and Deco6 are switched off instead of
                    // on, so r = 6 there turns Deco6 off rather than showing it; tunnel tiles can
                    // show any of the ten.
                    int r = Random.Range(1, 11);

                    // The true argument includes inactive children, which is what lets these
                    // helpers find hidden parts and switch them on.
                    var children = tile.transform.GetComponentsInChildren(typeof(Transform), true);
                    foreach (Transform child in children)
                    {
                        if (child.name == "Deco" + r)
                        {
                            if (tile_name == "outside")
                            {
                                if (r == 3 || r == 6)
                                {
                                    child.gameObject.SetActive(false);
                                }
                                else
                                {
                                    child.gameObject.SetActive(true);
                                }
                            }
                            else
                            {
                                child.gameObject.SetActive(true);
                            }

                        }

                    }



                }

                if (a_d <= 0f)
                {
                    a_d = anchor_delay;
                    spawn_anchor(tile);
                }

                if (coin_d <= 0f)
                {
                    coin_d = coin_spawn_delay;
                    spawn_coin(tile);
                }

                if (ch_tun_p <= 0f)
                {
                    ch_tun_p = change_tunnel_piece;
                    change_tile_name();
                }
            }

            c_d -= Time.deltaTime;
            if (c_d <= 0f)
            {
                c_d = change_delay;
                // Picks direction_taken and turn_speed, which turn current_Rotation below.
                change_direction();
            }


            // obstacle_ready stays set until spawn_anchor consumes it, so an obstacle needs both
            // this timer and an anchor tile.
            obtsacle_d -= Time.deltaTime;
            if (obtsacle_d <= 0f)
            {
                obtsacle_d = obstacle_delay;
                obstacle_ready = true;
            }


            // The heading turns by turn_speed per second the way the player turns (turn_input -1
            // for right) and stays within max_path_curve either side of straight ahead.
            if (direction_taken == "right")
            {
                current_Rotation.y -= turn_speed * Time.deltaTime;
            }
            else if (direction_taken == "left")
            {
                current_Rotation.y += turn_speed * Time.deltaTime;
            }
            // current_Rotation is kept apart from the transform, so y can sit at -10 for the
            // clamp; reading transform.eulerAngles back would give 350 instead.
            current_Rotation.y = Mathf.Clamp(current_Rotation.y, -max_path_curve, max_path_curve);

            transform.eulerAngles = current_Rotation;


        }
    }

    /// <summary>
    /// Runs at the first spawn after each change_tunnel_piece interval, so the course alternates
    /// between runs of outside and tunnel tiles.
    /// </summary>
    void change_tile_name()
    {
        if (tile_name == "tunnel")
        {
            tile_name = "outside";
        }
        else if (tile_name == "outside")
        {
            tile_name = "tunnel";
        }
    }

    /// <summary>
    /// Tunnel shows Tile1 and hides Tile2, and outside does the reverse, so a tile shows one of the
    /// two pieces.
    /// </summary>
    void change_tile_type(GameObject tile)
    {
        var children = tile.transform.GetComponentsInChildren(typeof(Transform), true);
        foreach (Transform child in children)
        {
            if (tile_name == "tunnel")
            {
                if (child.name == "Tile1")
                {
                    child.gameObject.SetActive(true);
                }
                if (child.name == "Tile2")
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (tile_name == "outside")
            {
                if (child.name == "Tile1")
                {
                    child.gameObject.SetActive(false);
                }
                if (child.name == "Tile2")
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// r is 0, 1 or 2. From forward, r = 0 picks right or left at even odds, r = 1 picks right and
    /// r = 2 picks left. From right, r = 0 goes forward and otherwise left; from left, r = 0 goes
    /// forward and otherwise right. So each call changes direction, and a turn never repeats
    /// itself. The float Random.Range for turn_speed includes both ends.
    /// </summary>
    void change_direction()
    {

        int r = Random.Range(0, 3);
        turn_speed = Random.Range(min_turn_speed, max_turn_speed);

        if (r == 0)
        {
            if (direction_taken == "forward")
            {
                int rr = Random.Range(0, 2);
                if (rr == 0)
                    direction_taken = "right";
                else
                    direction_taken = "left";

            }
            else
            {
                direction_taken = "forward";
            }
        }

        if (r == 1)
        {
            if (direction_taken == "right")
            {
                direction_taken = "left";
            }
            else
            {
                direction_taken = "right";
            }
        }

        if (r == 2)
        {
            if (direction_taken == "left")
            {
                direction_taken = "right";
            }
            else
            {
                direction_taken = "left";
            }
        }
    }

    /// <summary>
    /// Picks a coin slot by distance band. Random.Range(1, range) excludes range, so range 4 gives
    /// Coin1 to Coin3, and distance 250 gives range 8 and Coin1 to Coin7.
    /// </summary>
    void spawn_coin(GameObject tile)
    {


        int range = 4;


        if (GameManager.instance.distance > 150f && GameManager.instance.distance < 210f)
        {
            range = 5;
            // Each band has a level cap, rising from 2 to 7. This runs on every coin spawn, so
            // while the chosen spider's level is below the current band's cap, each coin spawn
            // calls AdvanceLvl and plays the level-up effect again.
            if (UserData.Instance.spiders_level[UserData.Instance.spider_choosen] < 2)
            {
                UserData.Instance.AdvanceLvl(UserData.Instance.spider_choosen);
                lvl_up();

            }
        }
        else if (GameManager.instance.distance > 210f && GameManager.instance.distance < 300f)
        {
            range = 8;
            if (UserData.Instance.spiders_level[UserData.Instance.spider_choosen] < 3)
            {
                UserData.Instance.AdvanceLvl(UserData.Instance.spider_choosen);
                lvl_up();
            }
        }
        else if (GameManager.instance.distance > 300f && GameManager.instance.distance < 400f)
        {
            if (UserData.Instance.spiders_level[UserData.Instance.spider_choosen] < 4)
            {
                UserData.Instance.AdvanceLvl(UserData.Instance.spider_choosen);
                lvl_up();
            }
            range = 9;

        }
        else if (GameManager.instance.distance > 400f && GameManager.instance.distance < 510f)
        {
            if (UserData.Instance.spiders_level[UserData.Instance.spider_choosen] < 5)
            {
                UserData.Instance.AdvanceLvl(UserData.Instance.spider_choosen);
                lvl_up();
            }
            range = 10;

        }
        else if (GameManager.instance.distance > 510f && GameManager.instance.distance < 700f)
        {
            if (UserData.Instance.spiders_level[UserData.Instance.spider_choosen] < 6)
            {
                UserData.Instance.AdvanceLvl(UserData.Instance.spider_choosen);
                lvl_up();
            }
            range = 13;

        }
        else if (GameManager.instance.distance > 700f)
        {
            if (UserData.Instance.spiders_level[UserData.Instance.spider_choosen] < 7)
            {
                UserData.Instance.AdvanceLvl(UserData.Instance.spider_choosen);
                lvl_up();
            }
            range = 14;

        }

        int r = Random.Range(1, range);

        var children = tile.transform.GetComponentsInChildren(typeof(Transform), true);
        foreach (Transform child in children)
        {
            if (child.name == "Coin" + r)
            {
                child.gameObject.SetActive(true);
            }

        }
    }

    void lvl_up()
    {
        PlayerScript.Instance.lvl_up();
    }

    /// <summary>
    /// Each of the three direction branches switches on both nail_right and nail_left, so every
    /// anchor tile gets both nails.
    /// </summary>
    void spawn_anchor(GameObject tile)
    {
        var children = tile.transform.GetComponentsInChildren(typeof(Transform), true);
        if (direction_taken == "forward")
        {

            foreach (Transform child in children)
            {
                if (child.name == "nail_right")
                {
                    child.gameObject.SetActive(true);
                }
                if (child.name == "nail_left")
                {
                    child.gameObject.SetActive(true);
                }
            }


        }
        else if (direction_taken == "right")
        {

            foreach (Transform child in children)
            {
                if (child.name == "nail_right")
                {
                    child.gameObject.SetActive(true);
                }
                if (child.name == "nail_left")
                {
                    child.gameObject.SetActive(true);
                }
            }

        }
        else if (direction_taken == "left")
        {
            foreach (Transform child in children)
            {
                if (child.name == "nail_right")
                {
                    child.gameObject.SetActive(true);
                }
                if (child.name == "nail_left")
                {
                    child.gameObject.SetActive(true);
                }
            }
        }

        // These set the upper bound that change_direction draws turn_speed from; past 250 the
        // second check overrides the first, leaving -4.
        if (GameManager.instance.distance > 150f)
        {
            max_turn_speed = -3f;
        }

        if (GameManager.instance.distance > 250f)
        {
            max_turn_speed = -4f;

        }

        // Obstacles appear only once GameManager distance passes 20. Before that, obstacle_ready
        // stays set, and the first anchor tile afterwards gets one of Obstacle1 to Obstacle6.
        if (obstacle_ready)
        {
            if (GameManager.instance.distance > 20f)
            {
                obstacle_ready = false;
                int r = Random.Range(1, 7);
                foreach (Transform child in children)
                {
                    if (child.name == "Obstacle" + r)
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

    }

}
