/*
 * NGUI version of the banner window. Each abstract setter from BannerWindowUi writes straight to
 * one serialized NGUI widget assigned in the Inspector, so the base class decides what is shown
 * and when.
 */
using UnityEngine;

public class BannerWindowNgui : BannerWindowUi {

    [SerializeField]
    UILabel titleLabel;
    [SerializeField]
    UI2DSprite artworkImage;
    [SerializeField]
    UILabel descriptionLabel;
    [SerializeField]
    UILabel footerLabel;
    [SerializeField]
    UILabel okBtnLabel;


    protected override void SetTitle(string title) {
        titleLabel.text = title;
    }

    protected override void SetArtwork(Texture2D artwork) {
        // Wraps the whole texture in a new sprite pivoted at its centre. The texture must be
        // non-null, so the base class calls this only after the load succeeded.
        artworkImage.sprite2D = Sprite.Create(artwork, new Rect(0, 0, artwork.width, artwork.height), new Vector2(0.5f, 0.5f));
    }

    protected override void SetMainText(string description) {
        descriptionLabel.text = description;
    }

    protected override void SetFooterText(string footerText) {
        footerLabel.text = footerText;
    }

    protected override void SetOkButtonText(string okButtonText) {
        okBtnLabel.text = okButtonText;
    }
} 
