/*
 * Sidebar counter showing "cargo: current/max", with a help button that posts ShowScavengerInfo.
 * Each update pulses the cargo icon's colour and scale, and a guard keeps a pulse from starting
 * while another is still running.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CargoView : MonoBehaviour, IGUIRenderable
{
	public TextMeshProUGUI label;

	public Button helpButton;

	public Image cargoIcon;

	private string cargoString;

	/// <summary>
	/// Set when a pulse starts, cleared by OnTweenCompleted, so updates during a pulse only change
	/// the text.
	/// </summary>
	private bool tweenGuard;

	public bool IsRendered
	{
		get
		{
			return base.gameObject.activeSelf;
		}
		set
		{
			base.gameObject.SetActive(value);
		}
	}

	public bool IsBigWindow => false;

	private void Start()
	{
		helpButton.onClick.AddListener(delegate
		{
			FacadeFactory.GetInstance().SendMessage(Message.ShowScavengerInfo);
		});
	}

	public void SetCargo(int currentCargo, int maxCargo)
	{
		if (cargoString == null)
		{
			cargoString = Gui.BsgoLocalization.Get("bgo.event.scavenger.cargo") + ": ";
		}
		label.text = cargoString + currentCargo + "/" + maxCargo;
		// The text turns red only when the hold is exactly full.
		label.color = ((currentCargo != maxCargo) ? Color.white : Color.red);
		if (!tweenGuard)
		{
			// Ping-pongs once over 0.666 seconds each way, and the colour tween's completion
			// resets the icon and the guard.
			LeanTween.color(cargoIcon.rectTransform, ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL), 0.666f).setLoopPingPong(1).setOnComplete(new System.Action(OnTweenCompleted));
			LeanTween.scale(cargoIcon.rectTransform, Vector3.one * 1.2f, 0.666f).setLoopPingPong(1);
			tweenGuard = true;
		}
	}

	private void OnTweenCompleted()
	{
		cargoIcon.color = Color.white;
		tweenGuard = false;
	}
}
