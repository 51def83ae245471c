using System;
using UnityEngine;

/// <summary>
/// Samples a ring of points around the pointer each frame and reports whether any touches a wall of
/// the track.
/// </summary>
public class Finger : MonoBehaviour
{
    public bool Hitting { get; private set; }
    public World world;
    private const float Radius = .075f;
    private Vector3 lastPos;
    private bool isLocked;

    // Use this for initialization
    private void Awake()
    {
        Hitting = false;
    }
    private void Start()
    {
        lastPos = transform.localPosition;
        lastPos.z = 0f;
    }

    // Update is called once per frame
    private void Update()
    {
        if (isLocked)
            return;
        if (Input.GetMouseButton(0))
        {
            transform.localPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        var cpos = transform.localPosition;
        cpos.z = 0;
        var dir = cpos - lastPos;
        var distance = dir.magnitude;
        Hitting = false;
        // A jump longer than .2 units is also checked every .1 units along the way, so a fast drag
        // cannot skip over a thin wall between frames.
        if (distance > .2f)
        {
            dir.Normalize();
            for (float i = .1f; i < distance - .1f; i += .1f)
            {
                check(lastPos + dir*i);
            }
        }
        check(cpos);
        lastPos = cpos;
    }
    private void check(Vector3 cpos)
    {
        for (var j = 0f; j < 11.9f; j += 1f)
        {
            // Twelve points at 30 degree steps, each Radius (.075) from the centre.
            float ang = j * ((float) Math.PI/6);
            Vector3 add = new Vector3(Mathf.Sin(ang)*Radius, Mathf.Cos(ang)*Radius, 0);
            // Stops at the first point that hits; a hit found earlier in the frame stays.
            Hitting |= world.GetHit(cpos + add);
            if (Hitting)
                return;
        }
    }
    public void SetLock(bool locked)
    {
        isLocked = locked;
    }
}
