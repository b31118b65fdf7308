using UnityEngine;

/// <summary>
/// Sits on a jump-in or jump-out effect's prefab. Once the effect has played for its duration it
/// tells whoever waits on it (the ship completing its jump) and removes the effect.
/// </summary>
public class JumpEffectController : MonoBehaviour
{
    [SerializeField]
    private float duration = 2f;

    private float elapsed;

    public event Gui.AnonymousDelegate OnFinished;

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < duration)
        {
            return;
        }
        if (OnFinished != null)
        {
            OnFinished();
            OnFinished = null;
        }
        Destroy(gameObject);
    }
}
