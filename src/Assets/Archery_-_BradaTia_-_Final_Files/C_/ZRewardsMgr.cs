/*
 * Keeps a round count in the saved rewardRounds value and uses it to time coin rewards and the
 * shop button. A reward goes through GameScene and ends with AfterRewardAction after m_timeReward
 * seconds.
 */
using UnityEngine;

public class ZRewardsMgr : MonoBehaviour
{
    public static ZRewardsMgr instance;

    public int m_roundsPerReward = 3;
    public int m_roundsPerShopButton = 2;
    public int m_coinsReward = 5;
    public int m_coinsRewardSuccess = 10;
    public float m_timeReward = 1.5f;

    void Awake()
    {
        instance = this;
    }

    public bool WillShowReward()
    {
        // Each call counts a round, whether or not a reward follows. From a fresh save with 3
        // rounds per reward, calls 3, 6 and 9 return true, and the success check shares this
        // count.
        int rounds = PlayerPrefs.GetInt("rewardRounds") + 1;
        PlayerPrefs.SetInt("rewardRounds", rounds);
        return rounds % m_roundsPerReward == 0;
    }

    public bool WillShowRewardSuccess()
    {
        return WillShowReward();
    }

    public bool WillShowShopButton()
    {
        // Becomes true once 2 rounds have passed since ShowShopButton stored the count: a stored 4
        // gives true from round 6 on.
        return PlayerPrefs.GetInt("rewardRounds") >= PlayerPrefs.GetInt("shopButtonRound") + m_roundsPerShopButton;
    }

    public void ShowShopButton(bool afterReward)
    {
        PlayerPrefs.SetInt("shopButtonRound", PlayerPrefs.GetInt("rewardRounds"));
    }

    public void ShowReward()
    {
        GiveReward(m_coinsReward);
    }

    public void ShowRewardSuccess()
    {
        GiveReward(m_coinsRewardSuccess);
    }

    private void GiveReward(int coins)
    {
        GameScene.instance.m_objectEarned.SetActive(true);
        GameScene.instance.DisableAllRetryButtons();
        GameScene.instance.AddCoins(coins);
        LeanTween.delayedCall(m_timeReward, GameScene.instance.AfterRewardAction);
    }
}
