/*
 * Shows a modal notice that a purchase can't go ahead, with its text and buttons chosen from the
 * missing resources the caller assigns before Show. Show picks one message and chooses between two
 * layouts: one button (a cancel button labelled OK), or two buttons whose yes button either runs a
 * browser payment script or switches the shop to its resource category. The setter keeps the
 * caller's list object, and Hide clears that same list, so it must be assigned again before each
 * Show. While shown, the window holds input focus and its mouse handlers return true.
 */
using System.Collections.Generic;
using BsgoEditor.GUIEditor;
using UnityEngine;
using Action = System.Action;
using Loaders = BsgoEditor.GUIEditor.Loaders;

public class GUIShopCantbuyWindow : GUIPanel
{
	/// <summary>
	/// When true, Show uses the repeat-item text and the one-button layout, unless Token is
	/// missing, since Token is checked first.
	/// </summary>
	public bool forRepeat;

	const string DEFAULT_TEXT= "%$bgo.inflight_shop.notEnoughMoney%";
	const string MERITS_TEXT = "%$bgo.inflight_shop.notEnoughMoneyMerits%";
	const string REPEAT_TEXT = "%$bgo.inflight_shop.no_repeat_item%";
	const string TYLIUM_TEXT = "%$bgo.inflight_shop.notEnoughTylium%";
	const string BUY_NOW_TEXT = "%$bgo.deathpopup.buy_now%";
	const string CUBITS_AND_TYLIUM_TEXT = "%$bgo.inflight_shop.notEnoughTyliumAndCubits%";

	private readonly GUILabelNew textLabel;
	private readonly string cubitsText;
	private readonly GUIButtonNew yesButton;
	private readonly GUIButtonNew cancelButton;
	private List<ResourceType> missingResources = new List<ResourceType>();


	public GUIShopCantbuyWindow(SmartRect parent) : base(parent)
	{
		JWindowDescription layout = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/EquipBuyPanel/gui_cantbuy_layout");

		GUIImageNew back = (layout["background_image"] as JImage).CreateGUIImageNew(root);
		root.Width = back.Rect.width;
		root.Height = back.Rect.height;
		AddPanel(back);

		textLabel = (layout["text_label"] as JLabel).CreateGUILabelNew(root);
		AddPanel(textLabel);
		// Keeps the label text supplied by the layout file as the cubits-only message, because
		// Show overwrites the label on every call.
		cubitsText = textLabel.Text;

		yesButton = (layout["yes_button"] as JButton).CreateGUIButtonNew(root);
		AddPanel(yesButton);

		cancelButton = (layout["cancel_button"] as JButton).CreateGUIButtonNew(root);
		cancelButton.Handler = OnCancelButton;
		AddPanel(cancelButton);

		Position = new float2(0, 0);

		yesButton.Handler = OpenPayment;
	}

	public override bool IsBigWindow
	{
		get
		{
			return true;
		}
	}

	public List<ResourceType> MissingResources
	{
		set
		{
			missingResources = value;
		}
	}

	public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		base.OnMouseDown(mousePosition, mouseKey);
		return IsRendered;
	}

	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		base.OnMouseUp(mousePosition, mouseKey);
		return IsRendered;
	}

    public override void Show()
    {
        // Two buttons appear only when there is something to pay for. For example, missing
        // {Cubits} gives two buttons, while any Token, forRepeat, an empty list, or Tylium while
        // in a SpaceLevel gives one.
        bool oneButton = missingResources.Contains(ResourceType.Token)
                         || forRepeat
                         || missingResources.Count == 0
                         || (missingResources.Contains(ResourceType.Tylium) && GameLevel.Instance is SpaceLevel);
	    yesButton.IsRendered = !oneButton;
		// Reset on each Show because OnTyliumMissing may have left the resource-shop handler here
		// from an earlier call.
		yesButton.Handler = OpenPayment;
	    // Branch order sets priority: Token, then forRepeat, then the cubits and tylium mixes. A
	    // list holding only other resource types falls through to the default text.
	    if (missingResources.Contains(ResourceType.Token))
	    {
	        textLabel.Text = MERITS_TEXT;
	    }
	    else if (forRepeat)
	    {
	        textLabel.Text = REPEAT_TEXT;   
	    }
        else if (missingResources.Contains(ResourceType.Cubits) && !missingResources.Contains(ResourceType.Tylium))
        {
            textLabel.Text = cubitsText;
	        yesButton.Text = BUY_NOW_TEXT;
        }
        else if (missingResources.Contains(ResourceType.Tylium) && !missingResources.Contains(ResourceType.Cubits))
        {
			OnTyliumMissing();
        }
        else if (missingResources.Contains(ResourceType.Tylium) && missingResources.Contains(ResourceType.Cubits))
        {
            textLabel.Text = CUBITS_AND_TYLIUM_TEXT;
	        yesButton.Text = BUY_NOW_TEXT;
        }
        else
        {
            textLabel.Text = DEFAULT_TEXT;
        }

		// With one button, the cancel button moves to x 0 and reads OK. Otherwise it sits at x 50
		// with the layout's cancel label.
		cancelButton.Position = new float2(oneButton ? 0 : 50, cancelButton.Position.y);
		cancelButton.Text = oneButton ? "%$bgo.common.ok%" : "%$bgo.EquipBuyPanel.gui_cantbuy_layout.label_0%";
        IsRendered = true;
		Game.InputDispatcher.Focused = this;

        // Centers on the parent's size, or on the screen without a parent. The children's absolute
        // coordinates are then recomputed from the new position.
        if (Parent != null)
        {
            Position = Parent.Size * 0.5f;
        }
        else
        {
            Position = new float2(Screen.width * 0.5f, Screen.height * 0.5f);
        }

        foreach (var panel in Children)
        {
        	panel.RecalculateAbsCoords();    
        }
    }

	private void OnTyliumMissing()
	{
		textLabel.Text = TYLIUM_TEXT;
		yesButton.Text = BUY_NOW_TEXT;
		// Outside a SpaceLevel, missing tylium alone leads to the in-game resource shop instead of
		// payment.
		yesButton.Handler = OpenShopResourcesCategory;
	}

	private void OpenPayment()
	{
		ExternalApi.EvalJs("window.createPaymentSession();");
		Hide();
	}

	private void OpenShopResourcesCategory()
	{
		FacadeFactory.GetInstance().SendMessage(Message.ShopSwitchCategory, ShopCategory.Resource);
		Hide();
	}

	public override void Hide()
	{
		IsRendered = false;
		Game.InputDispatcher.Focused = null;
		// Clears the caller's list object that MissingResources assigned.
		missingResources.Clear();
	}

	void OnCancelButton()
	{
		Hide();
	}
}
