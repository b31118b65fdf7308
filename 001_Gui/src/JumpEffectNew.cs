using UnityEngine;

// A ship model's FTL jump effect: the jump-in and jump-out effect prefabs for the ship's size,
// started where the model is. A running effect's controller tells when it is over.
public class JumpEffectNew : ModelScript
{
    public enum JumpEffectSize
    {
        None,
        Small,
        Medium,
        Large,
        Huge
    }

    private const string EFFECT_PATH = "Fx/Jump/";

    private GameObject jumpInPrefab;
    private GameObject jumpOutPrefab;
    private JumpEffectController runningEffect;
    private bool playSound = true;

    // Null until set up; false when this size has no effect.
    public bool? IsJumpEffectSetUp { get; private set; }

    // A ship's effect is as big as its tier.
    public void SetupJumpEffect(Ship ship)
    {
        Setup((JumpEffectSize)Mathf.Clamp(ship.ShipCardLight.Tier, (int)JumpEffectSize.Small, (int)JumpEffectSize.Huge), true);
    }

    public void SetupJumpEffect(RootScriptBase rootScript, JumpEffectSize size, bool playJumpSound)
    {
        Setup(size, playJumpSound);
    }

    private void Setup(JumpEffectSize size, bool playJumpSound)
    {
        playSound = playJumpSound;
        jumpInPrefab = Resources.Load<GameObject>(EFFECT_PATH + "JumpIn" + size);
        jumpOutPrefab = Resources.Load<GameObject>(EFFECT_PATH + "JumpOut" + size);
        IsJumpEffectSetUp = size != JumpEffectSize.None && jumpInPrefab != null && jumpOutPrefab != null;
    }

    public void JumpIn()
    {
        Play(jumpInPrefab);
    }

    public void JumpOut()
    {
        Play(jumpOutPrefab);
    }

    public void MuteSound()
    {
        playSound = false;
    }

    public bool TryGetRunningJumpEffect(out JumpEffectController effect)
    {
        effect = runningEffect;
        return effect != null;
    }

    private void Play(GameObject prefab)
    {
        runningEffect = null;
        if (IsJumpEffectSetUp != true)
        {
            return;
        }
        GameObject effect = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
        if (!playSound)
        {
            foreach (AudioSource sound in effect.GetComponentsInChildren<AudioSource>())
            {
                sound.volume = 0f;
            }
        }
        runningEffect = effect.GetComponent<JumpEffectController>();
    }
}
