/*
 * Sets a UI text label to one of two fixed captions, pressed or not pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : MonoBehaviour
{
    public Text text;

    public void Pressed()
    {
        text.text = "Нажата";
    }
    public void isNotPressed()
    {
        text.text = "Не Нажата";
    }

}
