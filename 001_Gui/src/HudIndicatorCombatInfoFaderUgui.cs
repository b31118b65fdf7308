/*
 * Drives one floating combat number. The constructor sets the label text and a 1.5 s lifetime.
 * Each Update call raises the label by 20 pixels per second and fades it, until Expired tells the
 * owner to destroy it.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class HudIndicatorCombatInfoFaderUgui
 {
	#region Member
	private const float FADE_TIME	= 1.5f;
	private const float Y_SPEED		= 20f;

	private readonly TextMeshProUGUI parentLabel;
	private float time;
	#endregion

	public HudIndicatorCombatInfoFaderUgui(string displayString, TextMeshProUGUI parentLabel)
	{
		this.parentLabel = parentLabel;
		time = FADE_TIME;
		this.parentLabel.text = displayString;
	}

	public bool Expired { get { return time <= 0; } }
	public TextMeshProUGUI ParentLabel { get { return parentLabel; } }


	public void Update()
	{
		var color = ParentLabel.color;
		// Alpha stays at 1 until 0.5 s remain, then follows (time+0.5)/1.5: 0.67 at 0.5 s left and
		// 0.33 at 0 s left.
		color.a = (time < 0.5) ? ((time + 0.5f) / FADE_TIME) : 1;
		ParentLabel.color = color;

		ParentLabel.rectTransform.anchoredPosition = ParentLabel.rectTransform.anchoredPosition + (Vector2)Vector3.up * Time.deltaTime * Y_SPEED;

		time -= Time.deltaTime; // do at end of function to allow last frame time to see part of an already faded message
	}
}
