/*
 * Holds the fixed strings and one number that other classes compare against or pass to Unity:
 * object tags for CompareTag, Animator parameter names, AudioMixer parameter names, sorting
 * layers, a PlayerPrefs key and scene names. Each string has to match the name set in the editor
 * or project exactly, or the tag check, lookup or scene load that uses it will not match.
 */
using UnityEngine;

/// <summary>
/// Store every essential variables with values as constants to reduce maintenance issues (hardcoding)
/// </summary>
public static class GameConstants
{
    #region TAGS
    /// <summary>
    /// Tag checked by trigger handlers such as those on sheep, spike traps and vampires to tell
    /// that the player touched them.
    /// </summary>
    public const string TAGS_PLAYER = "MainPlayer";
    public const string TAGS_ENEMY = "Enemy";
    public const string TAGS_FLASHLIGHT = "Flashlight";
    public const string TAGS_EXIT = "Exit";
    public const string TAGS_SPIKETRAP = "SpikeTrap";
    public const string TAGS_CHECKPOINT = "Checkpoint";
    public const string TAGS_BATTERY = "Battery";
    public const string TAGS_LIGHTBEAM = "LightBeam";
    public const string TAGS_TRAPDOOR = "Trapdoor";
    public const string TAG_TRAPDOORSWITCH = "TrapdoorSwitch";
    #endregion

    #region ANIM
    /// <summary>
    /// Float the Animator receives as a facing angle from 0 to 360, written by both PlayerMovement
    /// and PlayerRotation.
    /// </summary>
    public const string ANIM_PARAMETER_PLAYERROT = "PlayerRot";
    public const string ANIM_PARAMETER_ISWALKING = "IsWalking";
    public const string ANIM_PARAMETER_DEATH = "Death";
    public const string ANIM_PARAMETER_VAMPIRE_ISATTACKING = "IsAttacking";
    public const string ANIM_PARAMETER_VAMPIRE_ISFROZEN = "IsFrozen";
    public const string ANIM_PARAMETER_VAMPIRE_ISDYING = "IsDying";
    public const string ANIM_PARAMETER_VAMPIRE_ISFACINGFRONT = "IsFacingFront";
    public const string ANIM_PARAMETER_SPIKE_VERTICAL = "Vertical";
    public const string ANIM_PARAMETER_SPIKE_HORIZONTAL = "Horizontal";
    #endregion

    #region AUDIO
    /// <summary>
    /// Exposed AudioMixer parameter names; UIInterfaceController reads them into its sliders and
    /// writes slider values back.
    /// </summary>
    public const string AUDIO_PARAMETER_MUSIC_VOLUME = "MusicVolume";
    public const string AUDIO_PARAMETER_SFX_VOLUME = "SFXVolume";
    #endregion

    #region SORTING
    public const string SORTING_LAYER_PLAYER = "Player";
    public const string SORTING_LAYER_DEATH = "Death";
    #endregion

    #region PLAYER_PREFS
    /// <summary>
    /// Sheep adds one to this PlayerPrefs count on each pickup, so the total carries over between
    /// scenes and sessions.
    /// </summary>
    public const string TOTAL_SHEEP_COLLECTED = "TotalSheepCollected";
    #endregion

    #region SCENES
    /// <summary>
    /// Scene names handed to SceneCoordinator.LoadGivenScene, so they must match scene names in the
    /// build.
    /// </summary>
    public const string SCENE_MAIN_MENU = "Main Menu";
    public const string SCENE_GAME_END = "GameEnd";
    public const string SCENE_CREDITS = "Credits";
    #endregion

    public const int POSSIBLE_TOTAL_SHEEP_TO_COLLECT = 13; //For checking if PlayerPrefs.TotalSheepCollected is < 13
}
