/*
 * Turns a SmoothTrail's Emit flag on and off through two public methods.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class Trails : MonoBehaviour
{

    public SmoothTrail trail;


    public void TrailEmit()
    {
        trail.Emit = true;
    }

    public void TrailStopEmit()
    {
        trail.Emit = false;
    }

}
