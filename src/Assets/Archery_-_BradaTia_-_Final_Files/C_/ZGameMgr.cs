/*
 * Keeps game-wide settings in public fields: address strings for following, liking, rating and
 * more games, a share hashtag, and four leaderboard entries that each pair a mode name with a
 * saved-level key and a leaderboard id. isPause is set when the application pauses, and only
 * Resume clears it; the application resuming does not.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGameMgr : MonoBehaviour
{
    public static ZGameMgr instance;

    public string FOLLOWUS_URL_ANDROID = "https://twitter.com/bradatia";
    public string LIKEUS_URL_ANDROID = "https://www.facebook.com/bradatia";
    public string RATEUS_URL_ANDROID = "market://details?id=com.bradatia.archereagle";
    public string MOREGAMES_URL_ANDROID = "market://search?q=pub:BradaTia";
    public string GAME_HASHTAG = "#ArcherEagle";

    public List<ZLeaderboardData> m_listLeaderboard = new List<ZLeaderboardData>
    {
        new ZLeaderboardData("NORMAL", "Level", "leaderboard_normal"),
        new ZLeaderboardData("QUICK", "LevelQuick", "leaderboard_quick"),
        new ZLeaderboardData("ENDLESS", "LevelEndless", "leaderboard_endless"),
        new ZLeaderboardData("PUPU", "LevelPupu", "leaderboard_pupu")
    };

    public bool isPause;

    void Awake()
    {
        instance = this;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            isPause = true;
    }

    public void Resume()
    {
        isPause = false;
    }
}
