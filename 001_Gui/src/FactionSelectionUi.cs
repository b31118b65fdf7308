/*
 * Base logic of the faction choice window. Start fills the static localized texts, and SetBonuses
 * fills each faction's bonus description from the level profile. A click on either faction hides
 * the window content, shows the wait label, reports the activity to the funnel and sends the
 * choice through the player protocol.
 */
using UnityEngine;

public abstract class FactionSelectionUi : Window {

    [SerializeField]
    protected GameObject windowParent;

    protected FactionSelectionUi() {
    }

    protected override void Start() {

        SetLocalizedStaticTexts();
    }

    public void SetBonuses(StarterLevelProfile levelProfile) {

        var textColonial = string.Empty;
        var textCylon = string.Empty;

        // A missing bonus leaves that side empty. Each "%br%" in the card description becomes a
        // line break, so "A%br%B" shows as two lines.
        if (levelProfile.ColonialBonus != null) {
            textColonial = levelProfile.ColonialBonus.GUICard.Description;
            textColonial = textColonial.Replace("%br%", "\n");
        }

        SetBonusTextColonial(textColonial);

        if (levelProfile.CylonBonus != null) {
            textCylon = levelProfile.CylonBonus.GUICard.Description;
            textCylon = textCylon.Replace("%br%", "\n");
        }

        SetBonusTextCylon(textCylon);
    }

    private void SetLocalizedStaticTexts() {

        SetWindowHeaderText(Gui.Tools.ParseMessage("%$bgo.FactionSelection.layout.label%"));

        SetFactionTextColonial(Gui.Tools.ParseMessage("%$bgo.FactionSelection.layout.label_1%"));
        SetFactionTextCylon(Gui.Tools.ParseMessage("%$bgo.FactionSelection.layout.label_0%"));
        SetFactionBonusHeaders(Gui.Tools.ParseMessage("%$bgo.FactionSelection.layout.faction_bonus%"));

        SetPleaseWaitText(Gui.Tools.ParseMessage("%$bgo.FactionSelection.layout.please_wait%"));
    }

    public abstract void SetWindowHeaderText(string text);

    public abstract void SetFactionTextColonial(string text);

    public abstract void SetBonusTextColonial(string text);

    public abstract void SetFactionTextCylon(string text);

    public abstract void SetBonusTextCylon(string text);

    public abstract void SetFactionBonusHeaders(string text);

    public abstract void SetPleaseWaitText(string text);

    public abstract void ShowPleaseWaitLabel();

    public void OnCylonsSelected() {
        ChoseFaction(Faction.Cylon);
    }

    public void OnColonialsSelected() {
        ChoseFaction(Faction.Colonial);
    }

    private void ChoseFaction(Faction faction) {
        // The window switches to the wait state before the protocol call, so the wait label is
        // already showing while the choice is pending.
        SwitchToTransitionMode();
        Game.Funnel.ReportActivity(Activity.FactionSelected);
        PlayerProtocol.GetProtocol().SelectFaction(faction);
    }

    private void SwitchToTransitionMode() {

        windowParent.gameObject.SetActive(false);
        ShowPleaseWaitLabel();
    }

    public override bool IsBigWindow {
        get {
            return true;
        }
    }   
}
