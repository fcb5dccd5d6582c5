/*
 * One scene-wide object holding shared game fields: the GameState values that MenuManager stacks,
 * score, hit streak, mode and sound flags.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public enum GameState
    {
        PanicRun,
        SelectionScene,
        CharacterSelection,
        Setting,
        RewardedVideo,
        Exit,
        GamePlayScene
    }

    public int SCORE;
    public int consectiveHit;
    public int _GAME_MODE = 1;
    public bool isHitMovememt;
    public bool isRestartPress;
    // True means audible, as Setting and SoundManager read them.
    public bool isMuteSfx = true;
    public bool isMuteLoop = true;
}
