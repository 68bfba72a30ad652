using UnityEngine;

/// <summary>
/// The data of the level in this scene, read by the HUD, the sheep slots and the player at the exit.
/// </summary>
public class LevelData : MonoBehaviour
{
    public static LevelData instance;
    public string levelName;
    public int numberOfSheepToCollect;
    public string nextLevel; //Scene loaded by the 'Next Level' button of the end screen

    private void Awake()
    {
        instance = this;
    }
}
