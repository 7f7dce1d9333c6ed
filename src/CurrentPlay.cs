/*
 * Holds one run's score and feather count, both cleared by Reset.
 */
using UnityEngine;

public class CurrentPlay
{
    public uint score;
    public uint feathers;

    public CurrentPlay()
    {
    }

    public void Reset()
    {
        score = 0;
        feathers = 0;
    }
}
