/*
 * Three sprites per bird; ShopScene puts only spriteImage on a button.
 */
using UnityEngine;

[System.Serializable]
public class ShopBird
{
    public Sprite spriteImage;
    public Sprite animImage1;
    public Sprite animImage2;
}
