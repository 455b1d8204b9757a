/*
 * One static instance holds the current round's score, counters and flags, shared by Game and
 * Interface.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

internal class ScoreStatic
{
    public int scoreInt, ushib, perelom;
    public bool isEnded, wasKicked, DidKinematic;
    public static ScoreStatic score = new ScoreStatic();
}
