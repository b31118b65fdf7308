/*
 * NGUI version of the faction selection window. Each abstract setter from FactionSelectionUi
 * writes text to one serialized label, and the base class supplies the localized strings.
 */
using UnityEngine;

public class FactionSelectionNGui : FactionSelectionUi {

    [SerializeField]
    UILabel windowHeader;
    [SerializeField]
    UILabel factionTextColonial;
    [SerializeField]
    UILabel factionTextCylon;
    [SerializeField]
    UILabel[] factionBonusHeaders;
    [SerializeField]
    UILabel bonusTextColonial;
    [SerializeField]
    UILabel bonusTextCylon;
    [SerializeField]
    UILabel pleaseWaitLabel;
    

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

        // Writes the same text to every label in the array. An empty array changes nothing.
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
        pleaseWaitLabel.text = text;
    }

    public override void ShowPleaseWaitLabel() {
        // Enables only the label component, while the uGUI version activates the whole GameObject.
        pleaseWaitLabel.enabled = true;
    }
}
