/*
 * Fills one help step with faction-specific sprites and the localized text for textKey. Colonial
 * gets the colonial sprites, and every other faction gets the Cylon ones.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScavengerEventHelpEntry : MonoBehaviour
{
	public Sprite colonialStepSprite;

	public Sprite cylonStepSprite;

	public Sprite colonialSprite;

	public Sprite cylonSprite;

	public Image stepIcon;

	public TextMeshProUGUI label;

	public string textKey = "<MISSING TEXT>";

	public Image helpImage;

	public void OnFactionReceived(Faction faction)
	{
		stepIcon.sprite = ((faction == Faction.Colonial) ? colonialStepSprite : cylonStepSprite);
		helpImage.sprite = ((faction == Faction.Colonial) ? colonialSprite : cylonSprite);
		label.text = Gui.BsgoLocalization.Get(textKey);
	}
}
