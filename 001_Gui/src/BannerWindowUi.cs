/*
 * Holds the shared logic for a large banner message box whose widgets come from a UI-toolkit
 * subclass. Awake sets the localized OK label and sends the facade message that hides the old UI,
 * and OnDestroy sends it again to show that UI, so the old UI stays hidden while the window
 * exists. SetContent registers the close callback, passes every text through ParseMessage (the
 * title is also upper-cased) and loads the artwork from Resources by path.
 */
using UnityEngine;

public abstract class BannerWindowUi : MessageBoxBase {

    protected BannerWindowUi() {
    }

    protected override void Awake() {

        base.Awake();

        SetOkButtonText(Gui.Tools.ParseMessage("%$bgo.common.ok%"));
        ShowOldUi(false);
    }

    public void SetContent(OnMessageBoxClose onClose, BannerCard bannerCard) {

        SetContent(onClose, bannerCard.Title, bannerCard.ArtworkPath, bannerCard.Description, bannerCard.FooterText);
    }

    public void SetContent(OnMessageBoxClose onClose, string title, string artworkPath, string description, string footerText) {

        AddOnClosedAction(onClose);

        SetTitle(Gui.Tools.ParseMessage(title).ToUpper());
        SetMainText(Gui.Tools.ParseMessage(description));
        SetFooterText(Gui.Tools.ParseMessage(footerText));

        // When the resource is missing, the artwork widget keeps whatever it showed before and
        // only an error is logged.
        Texture2D artwork = (Texture2D) Resources.Load(artworkPath);
        if (artwork != null) {
            SetArtwork(artwork);
        } else {
            Debug.LogError("BannerWindowUi(): Couldn't load artwork from path: " + artworkPath);
        }
    }

    protected abstract void SetTitle(string title);

    protected abstract void SetArtwork(Texture2D artwork);

    protected abstract void SetFooterText(string footerText);

    private void ShowOldUi(bool show) {

        FacadeFactory.GetInstance().SendMessage(Message.ToggleOldUi, show);
    }

    public override bool IsBigWindow {
        get {
            return true;
        }
    }

    protected override void OnDestroy() {

        base.OnDestroy();

        ShowOldUi(true);
    }
}
