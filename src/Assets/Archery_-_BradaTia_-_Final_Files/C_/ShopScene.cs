/*
 * Puts GameScene's birds on the shop buttons: each button gets its bird's sprite, a label from the
 * saved choices, and a click that calls UseBird with that bird's index. This needs
 * GameScene.instance to be set and at least as many buttons and texts as birds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopScene : MonoBehaviour
{
    public static ShopScene instance;

    public List<Button> m_listBirdButtons;
    public List<Text> m_listBirdTexts;

    void Awake()
    {
        instance = this;
    }

    public void SetupScene(bool isActive, bool isOpening)
    {
        gameObject.SetActive(isActive);

        for (int i = 0; i < GameScene.instance.m_listShopBirds.Count; i++)
        {
            // Takes a copy on each pass, because C# shares one for variable among all the lambdas.
            int index = i;
            Button button = m_listBirdButtons[i];
            button.GetComponent<Image>().sprite = GameScene.instance.m_listShopBirds[i].spriteImage;

            // With no saved keys, GetInt gives 0, so bird 0 shows IN USE and every other bird
            // shows the price.
            if (PlayerPrefs.GetInt("currentBird") == i)
                m_listBirdTexts[i].text = "IN USE";
            else if (PlayerPrefs.GetInt("birdbought" + i) > 0)
                m_listBirdTexts[i].text = "USE";
            else
                m_listBirdTexts[i].text = string.Empty + GameScene.instance.GetCurrentShopPrice();

            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => GameScene.instance.UseBird(index));

            if (isOpening)
            {
                button.transform.localScale = Vector3.zero;
                LeanTween.scale(button.gameObject, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeSpring);
            }
        }
    }
}
