using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles all the UI logic/items in the game scene. New UI item essentially need to be linked to this class via the inspector.
/// </summary>
public class UIInterfaceController : MonoBehaviour
{
    public static UIInterfaceController instance;
    public SheepUI sheepUIReference;
    public JoystickControl joystickMovement;
    public JoystickControl joystickRotation;

    [SerializeField] private GameObject levelObjectiveText;
    [SerializeField] private GameObject endGameScreen;
    [SerializeField] private Image[] sheepImages;
    [SerializeField] private Sprite collectedSheepSprite;
    [SerializeField] private Text timeTakenToFinishLevel;
    [SerializeField] private Text endScreenLevelName;
    [SerializeField] private AudioMixer audioMixer;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Text levelName;

    private float levelStartTime; //For calculating level time taken
    private string nextLevelToLoad; //Used by the 'Next Level' button
     private void Awake()
    {
        // The first instance in the scene wins; later ones destroy their whole object.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Real time is used so pause (timeScale 0) still counts toward level time.
        levelStartTime = Time.realtimeSinceStartup; //track elapsed time for the level

        Invoke("ShowLevelObjective", 1);
       

        //Get the music and SFX AudioMixer values and assigns to the sliders on the UI. 
        //In addition, the slider values are now fed to the respective audio sources as well.
        audioMixer.GetFloat(GameConstants.AUDIO_PARAMETER_MUSIC_VOLUME, out float musicValue);
        musicSlider.value = musicValue;
        audioMixer.GetFloat(GameConstants.AUDIO_PARAMETER_SFX_VOLUME, out float sfxValue);
        sfxSlider.value = sfxValue;

        //Display the level name
        levelName.text = LevelData.instance.levelName; 
    }
    public void SetUIActive(bool active)
    {
        transform.GetChild(0).gameObject.SetActive(active);
    }
    private void ShowLevelObjective()
    {
        levelObjectiveText.SetActive(true);
    }

    /// <summary>
    /// Shows the end game screen after the player has completed the level. Calculates game time and display level name + number of sheep collected.
    /// </summary>
    public void ShowEndGameScreen(string nextLevelToPlay)
    {
        nextLevelToLoad = nextLevelToPlay;
        int totalSheep = LevelData.instance.numberOfSheepToCollect; 
        int totalCollectedSheep = sheepUIReference.GetCollectedSheep();

        //Display sheep that have been collected via an UI image.
        for (int i = 0; i < totalSheep; i++)
        {
            sheepImages[i].gameObject.SetActive(true);

            // Uses <= because GetCollectedSheep returns count minus one; -1 marks none.
            // sheepImages needs at least totalSheep entries.
            if (i <= totalCollectedSheep)
            {
                sheepImages[i].sprite = collectedSheepSprite;
            }
        }

        //Calculate and display game time.
        float gameTime = Time.realtimeSinceStartup - levelStartTime;
        timeTakenToFinishLevel.text = ConvertSecondsToTimeFormat(gameTime);

        endScreenLevelName.text = LevelData.instance.levelName;
                
        endGameScreen.SetActive(true);
    }

    /// <summary>
    /// Converts a float of seconds into a minutes:seconds format
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    private string ConvertSecondsToTimeFormat(float seconds)
    {
        // E.g. 125.7 seconds gives 02:05; fractions are truncated.
        int timeInMinutes = (int)(seconds / 60);
        int timeInSeconds = (int)seconds % 60;

        return timeInMinutes.ToString("00") + ":" + timeInSeconds.ToString("00");
    }

    public void LoadNextLevel()
    {
        endGameScreen.SetActive(false);
        SceneCoordinator.instance.LoadGivenScene(nextLevelToLoad);
    }

    public void RetryCurrentLevel()
    {
        endGameScreen.SetActive(false);
        SceneCoordinator.instance.LoadGivenScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Sets music volume based off musicSlider (AudioMixer mixing group)
    /// </summary>
    /// <param name="value"></param>
    public void SetMusicVolume(float value)
    {
        audioMixer.SetFloat(GameConstants.AUDIO_PARAMETER_MUSIC_VOLUME, value);
    }

    /// <summary>
    /// Set SFX volume based off sfxSlider (AudioMixer mixing group)
    /// </summary>
    /// <param name="value"></param>
    public void SetSFXVolume(float value)
    {
        audioMixer.SetFloat(GameConstants.AUDIO_PARAMETER_SFX_VOLUME, value);
    }
}
