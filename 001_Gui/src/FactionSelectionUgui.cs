/*
 * uGUI version of the faction selection window. Each abstract setter from FactionSelectionUi
 * writes text to one serialized Text, and the base class supplies the localized strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactionSelectionUgui : FactionSelectionUi {

    [SerializeField]
    Text windowHeader;
    [SerializeField]
    Text factionTextColonial;
    [SerializeField]
    Text factionTextCylon;
    [SerializeField]
    Text[] factionBonusHeaders;
    [SerializeField]
    Text bonusTextColonial;
    [SerializeField]
    Text bonusTextCylon;
    [SerializeField]
    Text pleaseWaitText;


    public override void SetWindowHeaderText(string text) {
        windowHeader.text = text;
    }

    public override void SetFactionTextColonial(string text) {
        factionTextColonial.text = text;
    }

    public override void SetFactionTextCylon(string text) {
        factionTextCylon.text = text;
    }

    public override void SetFactionBonusHeaders(string text) {

        // Writes the same text to every Text in the array. An empty array changes nothing.
        foreach (var textItem in factionBonusHeaders) {
            textItem.text = text;
        }
    }

    public override void SetBonusTextColonial(string text) {
        bonusTextColonial.text = text;
    }

    public override void SetBonusTextCylon(string text) {
        bonusTextCylon.text = text;
    }

    public override void SetPleaseWaitText(string text) {
        pleaseWaitText.text = text;
    }

    public override void ShowPleaseWaitLabel() {
        // Activates the text's whole GameObject, while the NGUI version enables only the label
        // component.
        pleaseWaitText.gameObject.SetActive(true);
    }
}
