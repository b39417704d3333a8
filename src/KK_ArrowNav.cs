/*
 * Moves an arrow along z between kat and whichever of two targets is current, and flips the arrow
 * 180 degrees whenever the current target changes. Each frame, if kat has gone more than 0.5
 * beyond the current target, it counts a pass and switches target. Before the first pass, the
 * target also switches as kat moves around its start. The arrow slides from kat toward the target
 * by how far kat still is from it, smoothed over time and pulsed by a ping-pong.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class KK_ArrowNav : MonoBehaviour
{
    [SerializeField]
    private Transform kat;
    [SerializeField]
    private Transform[] targets;

    private float pingPong;
    private int curtarg;
    private Vector3 cacheinit;
    private bool mustswitch;
    private bool firstrun = true;
    private int passCount;
    private float vecoffset = -1f;
    private float dist;
    private float lerper;
    private float midrange;
    private float velocity;
    private bool canscore = true;
    // Use this for initialization
    void Start ()
    {
        cacheinit = kat.position;
        // dist normalizes kat's remaining distance at the lerper step and is reset on every target
        // switch; targets must hold at least two entries.
        dist = Mathf.Abs(kat.position.z - targets [0].position.z);

        // The arrow is switched off once the stored high score is above 2.
        if (ObscuredPrefs.GetInt ("KK_GameLevel_HighScore", 1) > 2)
            gameObject.SetActive (false);
    }

// Update is called once per frame
    void Update ()
    {
        // Before any pass, moving more than 1.05 forward from the start picks target 1, and coming
        // back to within 1 picks target 0; the 0.05 gap between these thresholds keeps the choice
        // from flickering at a single edge.
        if (firstrun)
        {
            if (curtarg == 0)
            {
                if (kat.position.z > cacheinit.z + 1.05f)
                {
                    curtarg = 1;
                    dist = Mathf.Abs(kat.position.z - targets[1].position.z);
                    mustswitch = true;
                    vecoffset = 1f;
                }
            }
            if (curtarg == 1)
            {
                if (kat.position.z <= cacheinit.z + 1f)
                {
                    curtarg = 0;
                    dist = Mathf.Abs(kat.position.z - targets[0].position.z);
                    mustswitch = true;
                    vecoffset = -1f;
                }
            }

        }
        // Passing more than 0.5 beyond the current target ends the first-run phase for good.
        if (kat.position.z > targets[1].position.z + 0.5f && curtarg == 1)
        {
            passCount++;
            curtarg = 0;
            firstrun = false;
            vecoffset = -1f;
            mustswitch = true;
            dist = Mathf.Abs(targets[1].position.z - targets[0].position.z);
        }
        else if (kat.position.z < targets[0].position.z - 0.5f && curtarg == 0)
        {
            passCount++;
            curtarg = 1;
            vecoffset = 1f;
            firstrun = false;
            mustswitch = true;
            dist = Mathf.Abs(targets[1].position.z - targets[0].position.z);
        }

        // After the third pass, the object deactivates only while kat is still beyond one of the
        // targets.
        if (passCount == 3)
        {
            if (kat.position.z > targets[1].position.z + 0.5f || kat.position.z < targets[0].position.z - 0.5f)
                gameObject.SetActive(false);
        }

        // lerper is 1 when kat is a full dist away from the target and 0 at the target; with dist
        // 4 and kat 1 away, it is 0.25.
        lerper = Mathf.Clamp01(Mathf.InverseLerp(0, dist, Mathf.Abs(kat.position.z - targets[curtarg].position.z)));
        midrange = Mathf.SmoothDamp(midrange, lerper, ref velocity, 0.5f);

        if (mustswitch)
        {
            // Rotating about its own up axis turns the arrow to face the new target direction.
            transform.RotateAround(transform.position, transform.up, 180f);
            mustswitch = false;
        }

        pingPong = Mathf.PingPong(Time.timeSinceLevelLoad * 0.175f, 0.5f);

        Vector3 kattrans = new Vector3(kat.position.x, transform.position.y, kat.position.z + vecoffset);
        Vector3 targettrans = new Vector3(kat.position.x, transform.position.y, targets[curtarg].position.z);
        // pingPong swings between 0 and 0.5. With midrange 0.8 and pingPong 0.1, the blend is
        // (0.4 - 0.1) * 1.5 = 0.45. With midrange near 0 it clamps to 0, which leaves the arrow at
        // vecoffset from kat.
        transform.position = Vector3.Lerp(kattrans, targettrans, Mathf.Clamp01((midrange * 0.5f - pingPong) * 1.5f));

    }
}
