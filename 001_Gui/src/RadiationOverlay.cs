/*
 * Drives the radiation HUD element. UpdatePoints turns current and maximum points into a fill
 * ratio, a bar colour, warning text and visibility. ChangeRadiationLevel swaps the icon and the
 * looping ambient sound. The object is active only while both the combat GUI flag (set through
 * IsRendered) and the radiation flag (set by UpdatePoints) are true. Sound loads are asynchronous,
 * and pendingSound ensures that only the most recently requested clip starts playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadiationOverlay : MonoBehaviour, IGUIRenderable {

    public Image icon;
    public Image radiationProgress;
    public TMPro.TextMeshProUGUI label;
    /// <summary>
    /// Indexed by the integer value of RadiationLevel, so it needs one sprite per level, in enum
    /// order.
    /// </summary>
    public Sprite[] radiationStates;

    private bool showRadiation = false;
    private bool showCombatGui = false;

    /// <summary>
    /// Ratio from the previous UpdatePoints call. UpdateWarningText compares against it to detect a
    /// crossing of the critical threshold.
    /// </summary>
    private float ratio = 0f;
    private LTDescr tween;

    private AudioClip audioClip;
    /// <summary>
    /// Name of the most recently requested clip. It is set to null on RadiationLevel.None, so late
    /// load completions are dropped.
    /// </summary>
    private string pendingSound;

    public void UpdatePoints(float current, float max) {
        // The ratio is the used-up share. Current 10 of max 100 gives 0.9: a yellow bar (below
        // 0.95) and the critical warning (above 0.85). At current 4 it reaches 0.96 and the bar
        // turns red.
        float ratio = Mathf.Clamp01(1 - current / max);
        radiationProgress.color = ratio >= 0.95f ? Color.red : Color.yellow;
        radiationProgress.fillAmount = ratio;
        // Hidden when max is not positive or nothing has been used up, whatever the combat GUI
        // flag says.
        showRadiation = (max > 0) && ratio > 0;
        UpdateWarningText(ratio);
        UpdateVisibility();
    }

    public void ChangeRadiationLevel(RadiationLevel level) {
        icon.sprite = radiationStates[(int) level];
        icon.color = level == RadiationLevel.Critical ? Color.red : Color.white;

        switch(level) {
            case RadiationLevel.None:
                pendingSound = null;
                // Stops whichever clip last started. Any load still pending is ignored, because
                // pendingSound is now null.
                FacadeFactory.GetInstance().SendMessage(Message.StopAmbientSound, audioClip);
                break;
            case RadiationLevel.Low:
                PlaySound("radiation_counter_1_low_loop.wav");
                break;
            case RadiationLevel.Medium:
                PlaySound("radiation_counter_1_low_loop.wav");
                break;
            case RadiationLevel.High:
                PlaySound("radiation_counter_2_mid_loop.wav");
                break;
            case RadiationLevel.Critical:
                PlaySound("radiation_counter_3_crazy_loop.wav");
                break;
        }
    }

    private void PlaySound(string soundName) {
        pendingSound = soundName;
        var request = Unity5AssetHandling.AssetCatalogue.Instance.Request(soundName, false);
        request.OnDone(() => {
            // A newer PlaySound call or a switch to None has replaced this request, so its result
            // is discarded.
            if (pendingSound != soundName) {
                return;
            }
            // The previous clip is stopped before the new one is assigned, so only one loop plays
            // at a time.
            FacadeFactory.GetInstance().SendMessage(Message.StopAmbientSound, audioClip);
            audioClip = request.Asset as AudioClip;
            if (audioClip == null) {
                Debug.LogError("[RadiationOverlay] AudioClip is NULL");
                return;
            }
            FacadeFactory.GetInstance().SendMessage(Message.PlayAmbientSound, Tuple.New(audioClip, 0.5f));
        });
    }

    private void UpdateWarningText(float ratio) {
        bool newState = IsRadiationLevelCritical(ratio);
        bool oldState = IsRadiationLevelCritical(this.ratio);

        // Acts only when the threshold is crossed. Rising above 0.85 starts an endless ping-pong
        // colour tween between dark red and red over 0.5 seconds and shows the critical text.
        // Falling back cancels the tween and restores white and the normal text.
        if (!oldState && newState) {
            tween = LeanTween.value(gameObject, new Color(0.5f, 0, 0), Color.red, 0.5f)
                    .setOnUpdate(UpdateTextColor);
            tween.setLoopPingPong(-1);
            label.text = Gui.BsgoLocalization.Get("bgo.event.scavenger.radiation_critical").ToUpperInvariant();
        }
        else if (oldState && !newState) {
            if (tween != null) {
                LeanTween.cancel(tween.id);
                label.color = Color.white;
            }
            tween = null;
            Localize();
        }
        // Stored last, after the old state has already been read from it.
        this.ratio = ratio;
    }

    private static bool IsRadiationLevelCritical(float ratio) {
        return ratio > 0.85f;
    }

    private void UpdateTextColor(Color color) {
        label.color = color;
    }

    public void Localize() {
        label.text = Gui.BsgoLocalization.Get("bgo.event.scavenger.radiation").ToUpperInvariant();
    }

    private void UpdateVisibility() {
        gameObject.SetActive(showCombatGui && showRadiation);
    }

    public bool IsRendered {
        get {
            return showCombatGui;
        }
        set {
            showCombatGui = value;
            UpdateVisibility();
        }
    }

    public bool IsBigWindow {
        get {
            return false;
        }
    }
}
