using TMPro;
using UnityEngine;

/// <summary>
/// Distance to the indicator's target, in the indicator's label. The texts are not all refreshed
/// in the same frame: the ticket machine spreads them out, nearer targets first.
/// </summary>
public class HudIndicatorDistanceTextUgui : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI label;
    private HudIndicatorBase indicator;

    public float DisplayedDistance { get; private set; }

    public int UpdateFrame { get; private set; }

    private void Awake()
    {
        indicator = GetComponentInParent<HudIndicatorBase>();
    }

    private void LateUpdate()
    {
        if (indicator == null || indicator.Target == null || Time.frameCount < UpdateFrame)
        {
            return;
        }
        DisplayedDistance = indicator.Target.GetDistance();
        label.text = HudIndicatorDistanceStringCache.Instance.GetDistanceString(Mathf.Max(0, (int)DisplayedDistance));
        UpdateFrame = HudIndicatorDistanceTicketMachine.RequestUpdateFrame(this);
    }
}
