/*
 * Keeps audio resource paths and the name of the current music. Playing a sound or music only
 * writes a log line naming it, and pausing logs the current music name. The instance is made on
 * first use of Instance, while PlaySound is static and needs no instance.
 */
using UnityEngine;

/// <summary>
/// 声音：只记下音效、音乐的名字并写日志，不真正播放。
/// </summary>
public class AudioManager
{
    private static AudioManager m_pIns = null;
    public static AudioManager Instance
    {
        get
        {
            // The instance is created lazily on first access.
            if (m_pIns == null)
            {
                m_pIns = new AudioManager();
            }
            return m_pIns;
        }
    }

    #region 音效、音乐路径
    public const string ClickFilePath = "Audio/Click";
    public const string SelectFilePath = "Audio/Select";
    public const string Switch1FilePath = "Audio/Switch1";
    public const string StarFilePath = "Audio/Star";
    public const string PowerAddFilePath = "Audio/PowerAdd";
    public const string GoldAddFilePath = "Audio/GoldAdd";
    public const string GainGoldFilePath = "Audio/GainGold";
    public const string GainGemsFilePath = "Audio/GainGems";
    public const string GainGoodFilePath = "Audio/GainGood";
    public const string EvoultionSuccessFilePath = "Audio/EvoultionSuccess";
    public const string CharacterOnFilePath = "Audio/CharacterOn";
    public const string GameWinFilePath = "Audio/GameWin";
    public const string GameLoseFilePath = "Audio/GameLose";
    public const string Big_BoomFilePath = "Audio/Big_Boom";
    public const string EndlessBossFilePath = "Audio/Music/EndlessBoss";
    /// <summary>
    /// Background music paths for battles, indexed 0 to 2.
    /// </summary>
    public static readonly string[] BattleBgMusicFilePath = new string[]
    {
        "Audio/Music/Battle0",
        "Audio/Music/Battle1",
        "Audio/Music/Battle2",
    };
    #endregion

    /// <summary>
    /// 当前背景音乐
    /// </summary>
    public string currMusic = string.Empty;

    /// <summary>
    /// Only the path is logged, for example "Audio: sound Audio/Click".
    /// </summary>
    public static void PlaySound(string _path, float _delay = 0f, float _volume = 1f)
    {
        Debug.Log("Audio: sound " + _path);
    }

    public void PlayMusic(string _path, float _volume = 1f)
    {
        // The path is recorded so that PauseMusic can name it.
        currMusic = _path;
        Debug.Log("Audio: music " + _path);
    }

    public void PauseMusic(bool _pause)
    {
        // For example, after PlayMusic("Audio/Music/Battle0"), PauseMusic(true) logs "Audio: music
        // Audio/Music/Battle0 paused".
        Debug.Log("Audio: music " + currMusic + (_pause ? " paused" : " resumed"));
    }
}
