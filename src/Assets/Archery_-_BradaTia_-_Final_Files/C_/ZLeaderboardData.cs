/// <summary>
/// Ties a mode name to its saved-level key and leaderboard id; ZGameMgr lists four of these.
/// </summary>
[System.Serializable]
public class ZLeaderboardData
{
    public string name;
    public string saveName;
    public string leaderboardAndroid;

    public ZLeaderboardData(string name, string saveName, string leaderboardAndroid)
    {
        this.name = name;
        this.saveName = saveName;
        this.leaderboardAndroid = leaderboardAndroid;
    }
}
