// Stand-ins for the services that ZIAPMgr, ZPlatformCenterMgr and ZAnalytics hand on to: the app store's billing (answers unpaid; only a test's own call sets paid), the sign-in and leaderboard service (keeps posted scores in memory) and the analytics service (reports each event).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
    public static bool paid;

    public static void Purchase(string productId, Action<bool> onResult)
    {
        Answer("BillingStore.Purchase " + productId, onResult);
    }

    public static void Restore(string productId, Action<bool> onResult)
    {
        Answer("BillingStore.Restore " + productId, onResult);
    }

    static void Answer(string request, Action<bool> onResult)
    {
        Engine.Report(request + (paid ? ": paid" : ": unpaid"));
        onResult(paid);
    }
}

public static class SignInService
{
    static bool s_signedIn;
    static Dictionary<string, List<long>> s_boards = new Dictionary<string, List<long>>();

    internal static void Reset()
    {
        s_signedIn = false;
        s_boards.Clear();
    }

    public static void Login()
    {
        s_signedIn = true;
        Engine.Report("SignInService.Login: signed in");
    }

    public static void PostScore(string board, long score)
    {
        if (!s_signedIn)
        {
            Engine.Report("SignInService.PostScore " + board + " " + score + ": not signed in");
            return;
        }
        if (!s_boards.ContainsKey(board))
            s_boards[board] = new List<long>();
        s_boards[board].Add(score);
        Engine.Report("SignInService.PostScore " + board + " " + score);
    }

    public static void ShowLeaderboard(string board)
    {
        List<long> scores = s_boards.ContainsKey(board) ? new List<long>(s_boards[board]) : new List<long>();
        scores.Sort((a, b) => b.CompareTo(a));
        Engine.Report("SignInService.ShowLeaderboard " + board + ": " + string.Join(", ", scores));
    }
}

public static class AnalyticsService
{
    public static void Send(string eventName, params object[] parameters)
    {
        Engine.Report(string.Join(" ", "Analytics", eventName, string.Join(" ", parameters)).TrimEnd());
    }
}
