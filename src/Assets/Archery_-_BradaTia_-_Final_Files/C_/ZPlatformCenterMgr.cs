public class ZPlatformCenterMgr : ZSingleton<ZPlatformCenterMgr>
{
    public void Login()
    {
        SignInService.Login();
    }

    public void PostScore(int score, string leaderboard)
    {
        SignInService.PostScore(leaderboard, score);
    }

    public void ShowLeaderboardUI(string leaderboard)
    {
        SignInService.ShowLeaderboard(leaderboard);
    }
}
