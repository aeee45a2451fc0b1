/*
 * Turns a held mouse button into the player's thread. Pressing on the right or left half of the
 * screen sets turn_input and PlayerScript.direction for that side and attaches to the nearest nail
 * facing that way. assigned marks an attached thread; NailScript polls it to hide its line, and
 * releasing the button or pressing on the other half clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    public static PlayerControl instance;

    public float turn_input, distance_allowed = 20f;
    public bool assigned;


    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Runs every frame the button is held, so every object tagged Nail needs a NailScript,
            // or GetComponent returns null here.
            GameObject[] nails = GameObject.FindGameObjectsWithTag("Nail");
            List<GameObject> rights = new List<GameObject>();
            List<GameObject> lefts = new List<GameObject>();
            List<GameObject> tocheck = new List<GameObject>();

            if (!assigned)
            {
                // Screen.width / 2 is integer division: a width of 1081 gives 540, and an x of
                // exactly 540 counts as left.
                if (Input.mousePosition.x > Screen.width / 2)
                {
                    Debug.Log("Pressing right");
                    for (int i = 0; i < nails.Length; i++)
                    {
                        if (nails[i].GetComponent<NailScript>().direction == "right")
                        {
                            rights.Add(nails[i]);
                        }
                    }

                    turn_input = -1f;
                    tocheck = rights;
                    gameObject.GetComponent<PlayerScript>().direction = "right";
                }
                else
                {
                    for (int i = 0; i < nails.Length; i++)
                    {
                        if (nails[i].GetComponent<NailScript>().direction == "left")
                        {
                            lefts.Add(nails[i]);
                        }
                    }

                    turn_input = 1f;
                    tocheck = lefts;
                    gameObject.GetComponent<PlayerScript>().direction = "left";
                }

                MusicManager.instance.play_sound("threadThrow");
                // Set even when no matching nail is found, so the player still turns until
                // release.
                assigned = true;

                float mindistance = 0;

                GameObject closest_nail = null;
                for (int i = 0; i < tocheck.Count; i++)
                {
                    float distance = Vector3.Distance(transform.position, tocheck[i].transform.position);
                    // mindistance 0 means nothing has been found yet, so the first nail is always
                    // taken and later ones replace it only when nearer.
                    if (mindistance == 0 || distance < mindistance)
                    {
                        mindistance = distance;
                        closest_nail = tocheck[i];

                    }
                }

                if (closest_nail != null)
                {
                    closest_nail.GetComponent<NailScript>().assign_start();
                }

            }
            else
            {
                // Holding on the opposite half drops the thread. With the button still down, the
                // next frame sees assigned false and throws toward the new side.
                if (Input.mousePosition.x > Screen.width / 2 && gameObject.GetComponent<PlayerScript>().direction == "left")
                {
                    assigned = false;
                    MusicManager.instance.play_sound("threadRetract");
                    gameObject.GetComponent<PlayerScript>().direction = "none";
                    turn_input = 0f;
                }

                if (Input.mousePosition.x <= Screen.width / 2 && gameObject.GetComponent<PlayerScript>().direction == "right")
                {
                    assigned = false;
                    MusicManager.instance.play_sound("threadRetract");
                    gameObject.GetComponent<PlayerScript>().direction = "none";
                    turn_input = 0f;
                }
            }


        }

        // Clears the thread and plays the retract sound every time the button comes up, whether or
        // not a thread was attached.
        if (Input.GetMouseButtonUp(0))
        {
            assigned = false;
            MusicManager.instance.play_sound("threadRetract");
            gameObject.GetComponent<PlayerScript>().direction = "none";
            turn_input = 0f;

        }


    }
}
