/*
 * Images plus on and off sprites, which Scene shares with GameScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ButtonList : MonoBehaviour
{
    public List<Image> m_listButtons;
    public Sprite m_imageOn;
    public Sprite m_imageOff;
}
