/*
 * Names five game states: Play, Pause, Loading, GameOver and Idle.
 */
using UnityEngine;

public enum GameSates
{
    Play,
    Pause,
    Loading,
    GameOver,
    Idle
}
