/*
 * Reports scores to the Social leaderboard "best" through a static instance that Awake sets.
 */
using UnityEngine;

public class Leaderboards : MonoBehaviour
{
    public static Leaderboards instance;

    void Awake()
    {
        instance = this;
    }

    public void AddScoreToLeaderBoard(int score)
    {
        Social.ReportScore(score, "best", success => Debug.Log("Score reported: " + success));
    }
}
