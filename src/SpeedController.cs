/*
 * Exposes public static item speed bounds, both starting at twenty.
 */
using UnityEngine;

public class SpeedController  {

    private const int MAX = 20;

    public static int itemMinSpeed = 20;
    public static int itemMaxSpeed = 20;

    public static void Change(int score)
    {
        
    }
}
