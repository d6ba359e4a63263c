using UnityEngine;

/* Forces a game to run at a certain aspect ratio. Other aspect ratios get cropped.
 * Attach to any game object in your scene that has a camera component.
 * This will add black bars to the sides of the resolution if it's too wide, or the top and bottom if it's too tall.
 * Any resolution that previously would have shown more of the scene now gets cropped off.
 */
[RequireComponent(typeof(Camera))]
public class FixedAspectRatio : MonoBehaviour
{
    /// <summary>
    /// Only the ratio matters: 16 by 9 and 32 by 18 behave the same.
    /// </summary>
    public float targetAspectWidth = 16.0f;
    public float targetAspectHeight = 9.0f;

    /// <summary>
    /// Runs once at start, so later window resizes are not followed.
    /// </summary>
    private void Start()
    {
        Camera camera = GetComponent<Camera>();

        // Calculating target aspect ratio (width/height)
        float currentAspect = targetAspectWidth / targetAspectHeight;
        
        // Screen ratio relative to the target ratio
        float realAspect = (float)Screen.width / (float)Screen.height / currentAspect;

        // Exact float match only; near-equal ratios still get a tiny adjustment.
        if (realAspect == 1f)
        {
            return;
        }
        
        // If the resolution is taller than the target (-> realAspect < 1)
        if (realAspect < 1f)
        {
            Rect rect = camera.rect;

            rect.width = 1f;
            // For 4:3 against 16:9, realAspect is 0.75, so the view takes 75% of the height with
            // 12.5% bars above and below.
            rect.height = realAspect;
            rect.x = 0f;
            rect.y = (1f - realAspect) / 2f;

            camera.rect = rect;
        }
        else /*If the resolution is wider than the target (-> realAspect > 1)*/
        {
            // We calculate the size in the opposite way
            float neededSize = 1f / realAspect;

            Rect rect = camera.rect;

            rect.width = neededSize;
            rect.height = 1f;
            rect.x = (1f - neededSize) / 2f;
            rect.y = 0f;

            camera.rect = rect;
        }
    }
}
