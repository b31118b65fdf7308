using UnityEngine;
using UnityEngine.UI;

// Plays a row of sprites once on a uGUI image, at a fixed frame rate, and hides the image after
// the last one.
public class UiSpriteAnimation : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite[] frames = new Sprite[0];
    [SerializeField]
    private float framesPerSecond = 24f;
    private float elapsed = -1f;

    public void Play()
    {
        elapsed = 0f;
        image.gameObject.SetActive(frames.Length > 0);
    }

    private void Update()
    {
        if (elapsed < 0f)
        {
            return;
        }
        elapsed += Time.deltaTime;
        int frame = (int)(elapsed * framesPerSecond);
        if (frame >= frames.Length)
        {
            elapsed = -1f;
            image.gameObject.SetActive(false);
            return;
        }
        image.sprite = frames[frame];
    }
}
