/*
 * Moves a credits rect upward every frame and returns to the main menu once it has passed its own
 * height.
 */
using UnityEngine;

public class ScrollingCredits : MonoBehaviour
{
    [SerializeField] private RectTransform scrollingRect;
    public float scrollingSpeed = 5;
    private float targetYValue;
    private bool stopUpdate = false;

    private void Start()
    {
        // The height is read once at Start. Example: with a height of 800, the menu loads when
        // anchored y first goes above 800.
        targetYValue = scrollingRect.rect.height;
    }

    private void Update()
    {
        // Stop the scrolling after reaching the end.
        if (stopUpdate)
            return;

        // Set the scrolling direction and  speed
        scrollingRect.anchoredPosition += Vector2.up * Time.deltaTime * scrollingSpeed;

        if (scrollingRect.anchoredPosition.y > targetYValue)
        {
            ExitToMainMenu();
            // The flag keeps later frames from asking for the scene load again while it is still
            // in progress.
            stopUpdate = true;
        }
    }

    public void ExitToMainMenu()
    {
        SceneCoordinator.instance.LoadGivenScene(GameConstants.SCENE_MAIN_MENU);
    }
}
