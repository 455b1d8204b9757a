/*
 * SaveToJson wraps one score for serialization. The static Save holds progress shared across
 * scenes: mute, running total, level score, sound gate, entered-level flags and prices. data
 * either adds to the total or sets an enteredLvls slot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class SaveToJson
{
    public int score;

    public void data(int score)
    {
        this.score = score;
    }
}

public static class Save{

    public static int step;
    public static bool mute;
    public static int score, levelScore;
    public static bool gameStarted = true;
    public static bool wasSound, inGame;
    /// <summary>
    /// Both arrays are null until assigned; data(num, i) and the save loops need enteredLvls
    /// allocated.
    /// </summary>
    public static int[] enteredLvls;
    public static int[] levelPrices;

    public static void data(int score)
    {
        Save.score += score;
    }
    public static void data(int num, int i)
    {
        enteredLvls[i] = num;
    }

}
