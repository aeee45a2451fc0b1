/*
 * Draws a thin line from this nail to the object tagged Stringpoint while the player's thread is
 * attached to it. PlayerControl calls assign_start on the nearest nail, and Update keeps both line
 * ends current until PlayerControl.instance.assigned turns false, then hides the line.
 */
using UnityEngine;

public class NailScript : MonoBehaviour
{
    public bool string_active;
    public Material line_mat;
    public string direction = string.Empty;

    Transform _target;

    Transform _self;
    LineRenderer Line;

    public bool assign_test, remove_test;



    // Start is called before the first frame update
    void Start()
    {
        _self = transform;
        Line = gameObject.AddComponent<LineRenderer>();
        Line.positionCount = 2;
        Line.material = line_mat;
        Line.startWidth = 0.05f;
        Line.endWidth = 0.05f;
        Line.enabled = false;
    }

    /// <summary>
    /// Needs Start to have run first, because it enables the LineRenderer that Start adds.
    /// </summary>
    public void assign_start()
    {
        Line.enabled = true;
        _target = GameObject.FindGameObjectWithTag("Stringpoint").transform;
        string_active = true;
    }

    public void assign_finish()
    {
        string_active = false;
        gameObject.GetComponent<LineRenderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (string_active && _target != null)
        {
            Line.SetPosition(0, _self.position);
            Line.SetPosition(1, _target.position);

            // Release is detected by polling the player's flag, not by a call from PlayerControl.
            if (!PlayerControl.instance.assigned)
            {
                assign_finish();
            }

        }

        // Inspector toggles that run assign_start or assign_finish once and then reset themselves.
        if (assign_test)
        {
            assign_test = false;
            assign_start();
        }

        if (remove_test)
        {
            remove_test = false;
            assign_finish();
        }
    }


}
