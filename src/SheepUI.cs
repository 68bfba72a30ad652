using UnityEngine;
using UnityEngine.UI;

public class SheepUI : MonoBehaviour
{
    [SerializeField] private GameObject sheepUIPrefab;
    [SerializeField] private Sprite sheepCollectedSprite;
    /// <summary>
    /// Starts at -1 so the first pickup yields index 0; the count returned is one less than sheep
    /// collected.
    /// </summary>
    private int collectedSheep = -1; //Keep track of how many sheep the player as collected.

    private void Start()
    {
        // Slot count comes from LevelData; collecting more sheep than slots makes GetChild throw.
        SpawnSheepUISlots(LevelData.instance.numberOfSheepToCollect);
    }

    /// <summary>
    /// Spawn the Sheep in the UI depending on the amount of sheep in the scene in LevelData.cs
    /// </summary>
    /// <param name="numOfSlots"></param>
    private void SpawnSheepUISlots(int numOfSlots)
    {
        for (int i = 0; i < numOfSlots; i++)
        {
            Instantiate(sheepUIPrefab, this.transform);
        }
    }

    /// <summary>
    /// Make the sheep sprite in the UI visible when the player has picked it up in the game.
    /// </summary>
    public void UpdateSheepUIWhenASheepIsCollected()
    {
        collectedSheep++;
        transform.GetChild(collectedSheep).GetComponent<Image>().sprite = sheepCollectedSprite;
    }

    public int GetCollectedSheep()
    {
        return collectedSheep;
    }
}
