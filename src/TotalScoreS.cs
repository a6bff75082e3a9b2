/*
 * Static total kept across scene loads; each level adds to it and the leaderboard clears it.
 */
using UnityEngine;

public class TotalScoreS
{
    public static int totalScore = 0;    
}
