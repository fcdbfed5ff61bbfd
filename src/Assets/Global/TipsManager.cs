/*
 * Holds a fixed list of six tips and returns one of them at random on each call.
 */
using UnityEngine;

public class TipsManager
{
    private string[] tips =
    {
        "Tap the left and right arrows to steer.",
        "Stuck? Tap reset to put your car back on the track.",
        "Every car is yours to race once; after that, unlock it with coins.",
        "Watch an advert in the showroom to earn more coins.",
        "The race ends 10 seconds after the first car finishes.",
        "Water races need a Water car and Air races an Air car."
    };

    public string GetATip()
    {
        // The int Random.Range excludes its upper bound, so the index runs from 0 to 5.
        return tips[Random.Range(0, tips.Length)];
    }
}
