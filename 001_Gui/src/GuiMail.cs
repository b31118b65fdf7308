using System.Collections.Generic;
using Gui;
using Gui.Core;
using UnityEngine;

public class GuiMail : GuiDialog
{
    Item selectedMail;
    private readonly GuiPanelVerticalScroll scroll = new GuiPanelVerticalScroll();
    private readonly GuiLabel title = new GuiLabel(Options.FontBGM_BT, 20);
    private readonly GuiLabel from = new GuiLabel(Options.FontBGM_BT, 13);
    private readonly GuiLabel expires = new GuiLabel(Options.FontBGM_BT, 13);
    private readonly GuiPanel body = new GuiPanel(new Vector2(100, 100), Vector2.zero);
    private readonly GuiLabel attachments = new GuiLabel("%$bgo.mail.attachments%", Options.FontBGM_BT);
    private readonly QueueHorizontal reward = new QueueHorizontal();
    private readonly GuiButton takeAll = new GuiButton("%$bgo.mail.take_all%");
    private readonly GuiColoredBox line1 = new GuiColoredBox(Options.PositiveColor, new Vector2(480, 1));
    private readonly GuiColoredBox line2 = new GuiColoredBox(Options.PositiveColor, new Vector2(480, 1));
    private readonly GuiColoredBox line3 = new GuiColoredBox(Options.PositiveColor, new Vector2(480, 1));

    public GuiMail()
    {
        Size = new Vector2(925, 443);
        Position = new Vector2(0f, 0f);

        scroll.Size = new Vector2(400, 437);
        scroll.AutoSizeChildren = true;
        scroll.RenderDelimiters = true;
        AddChild(scroll, new Vector2(2f, 2f));
        scroll.OnSelectionChanged = el =>
        {
            selectedMail = el as Item;
            SelectionChanged(selectedMail);
        };

        title.WordWrap = true;
        title.AutoSize = false;
        title.Size = new Vector2(450, 40);
        title.Alignment = TextAnchor.MiddleCenter;
        AddChild(title, Align.UpCenter, new Vector2(212f, 5f));
        AddChild(line1, Align.UpCenter, new Vector2(212f, 50f));
        AddChild(from, Align.UpLeft, new Vector2(445f, 60f));
        AddChild(expires, Align.UpRight, new Vector2(-20f, 60f));
        AddChild(line2, Align.UpCenter, new Vector2(212f, 86f));
        body.Size = new Vector2(480, 225);
        AddChild(body, Align.UpCenter, new Vector2(212f, 95f));
        AddChild(line3, Align.UpCenter, new Vector2(212f, 345f));
        AddChild(attachments, Align.UpLeft, new Vector2(445f, 325f));
        reward.ContainerAutoSize = true;
        AddChild(reward, Align.UpCenter, new Vector2(212f, 355f));
        AddChild(takeAll, Align.UpCenter, new Vector2(212f, 400f));
        takeAll.Pressed = () =>
        {
            if (selectedMail != null)
            {
                if (Game.Me.Hold.Count + selectedMail.mail.Items.Count >= 70)
                {
                    if (SpaceLevel.GetLevel() != null)
                    {
                        new InfoBox(Tools.ParseMessage("%$bgo.EquipBuyPanel.gui_filledhold_layout.text_label%")).Show();
                        return;
                    }
                    else
                    {
                        new InfoBox(Tools.ParseMessage("%$bgo.mail.gui_filledhold_layout.text_label%")).Show();
                        selectedMail.mail.Items.MoveAll(Game.Me.Locker);
                    }
                }
                else
                {
                    selectedMail.mail.Items.MoveAll(Game.Me.Hold);
                }
            }
            selectedMail.DeleteButton.IsRendered = selectedMail.mail.Items != null && selectedMail.mail.Items.Count == 0;
        };

        SelectionChanged(null);
    }

    public override void PeriodicUpdate()
    {
        base.PeriodicUpdate();
        int newCount = Game.Me.MailBox.Count;
        Mail prevMail = selectedMail == null ? null : selectedMail.mail;
        while (scroll.Children.Count > newCount)
        {
            scroll.RemoveChild(scroll.Children[scroll.Children.Count - 1]);
        }
        while (scroll.Children.Count < newCount)
        {
            scroll.AddChild(new Item());
        }
        var i = 0;
        selectedMail = null;
        foreach (var m in Game.Me.MailBox)
        {
            (scroll.Children[i] as Item).SetMail(m, i, newCount);
            if (prevMail != null && m.ServerID == prevMail.ServerID)
            {
                selectedMail = scroll.Children[i] as Item;
            }
            i++;
        }
        // The highlight follows the selected mail to its row; setting it reports the change.
        if (scroll.Selected != selectedMail)
            scroll.Selected = selectedMail;
        else
            SelectionChanged(selectedMail);
    }

    void SelectionChanged(Item item)
    {
        Mail mail = item == null ? null : item.mail;
        bool haveSelection = mail != null;

        title.IsRendered = haveSelection;
        from.IsRendered = haveSelection;
        expires.IsRendered = haveSelection;
        body.IsRendered = haveSelection;
        line1.IsRendered = haveSelection;
        line2.IsRendered = haveSelection;
        reward.IsRendered = haveSelection && mail.Items.Count > 0;
        takeAll.IsRendered = haveSelection && mail.Items.Count > 0;
        attachments.IsRendered = haveSelection && mail.Items.Count > 0;
        line3.IsRendered = haveSelection && mail.Items.Count > 0;

        if (!haveSelection)
        {
            return;
        }

        if (mail.Status == Mail.MailStatus.Unread)
        {
            PlayerProtocol.GetProtocol().ReadMail(mail.ServerID);
        }

        title.Text = mail.Card.GUI.Name;
        from.Text = BsgoLocalization.Get("%$bgo.mail.from%", mail.Card.SenderCard.Name);
        expires.Text = BsgoLocalization.Get("%$bgo.mail.expires%", mail.Expires);
        body.RemoveAll();
        Gui2Loader.LoadRaw(body, mail.Card.Body);
        var bodyLabel = body.ChildrenOfType<GuiLabel>();
        if (bodyLabel != null && bodyLabel.Count > 0)
        {
            string faction = Game.Me.Faction == Faction.Colonial ? ".Body_Text%" : ".BodyCylon_Text%";
            string text = BsgoLocalization.Get("%$bgo." + mail.Card.GUI.Key + faction, mail.Parameters);
            if (Game.Me.Faction == Faction.Cylon && text.Contains(".BodyCylon_Text"))
            {
                text = BsgoLocalization.Get("%$bgo." + mail.Card.GUI.Key + ".Body_Text%", mail.Parameters);
            }
            bodyLabel[0].Text = text;
            bodyLabel[0].WordWrap = true;
            bodyLabel[0].Size = new Vector2(470, 225);
        }
        body.Size = new Vector2(480, 225);
        body.Align = Align.UpCenter;
        body.Position = new Vector2(212f, 95f);

        foreach (var button in body.ChildrenOfType<GuiButton>())
        {
            button.PressedAction = b =>
            {
                Log.Add("Action " + b.ActionString);
            };
        }

        reward.RemoveAll(new List<GuiElementBase>(reward.Children));
        foreach (ShipItem si in mail.Items)
        {
            var image = new GuiAtlasImage();
            image.GuiCard = si.ItemGUICard;
            reward.AddChild(image);
            string Description = string.IsNullOrEmpty(si.ItemGUICard.Description) ? si.ItemGUICard.Name : si.ItemGUICard.Description;
            image.SetTooltip(si is ItemCountable ? string.Format("{0} {1}", (si as ItemCountable).Count, si.ItemGUICard.Name) : Description);
            image.SetEnvironment(si);
            image.OnClickAction = el =>
            {
                if (Game.Me.Hold.IsFilledHold(si as ItemCountable))
                {
                    if (SpaceLevel.GetLevel() != null)
                    {
                        new InfoBox(Tools.ParseMessage("%$bgo.EquipBuyPanel.gui_filledhold_layout.text_label%")).Show();
                        return;
                    }
                    else
                    { 
                        new InfoBox(Tools.ParseMessage("%$bgo.mail.gui_filledhold_layout.text_label%")).Show();
                        el.GetEnvironment<ShipItem>().MoveTo(Game.Me.Locker);
                    }
                }
                else
                {
                    el.GetEnvironment<ShipItem>().MoveTo(Game.Me.Hold);
                    Log.Add(el.GetEnvironment<ShipItem>().ItemGUICard.Name);
                }
                item.DeleteButton.IsRendered = mail.Items != null && mail.Items.Count == 0;
            };
        }
    }

    public class Item : GuiPanel, ISelectable
    {
        public Mail mail;
        GuiLabel title;
        GuiLabel expires;
        GuiButton deleteButton;
        GuiImage bgrnd = new GuiImage();

        public Item()
        {
            AddChild(bgrnd);
            Gui2Loader.Load(this, "GUI/CharacterStatusWindow/mail/item");
            title = Find<GuiLabel>("title");
            expires = Find<GuiLabel>("expires");
            deleteButton = Find<GuiButton>("delete");
            deleteButton.Pressed = DeleteMail;
            OnClick = () =>
            {
                FindParent<ISelectableContainer>().Selected = this;
            };
        }

        void DeleteMail()
        {
            PlayerProtocol.GetProtocol().RemoveMail(mail.ServerID);
        }

        public void SetMail(Mail mail, int i, int total)
        {
            this.mail = mail;
            deleteButton.IsRendered = mail != null && mail.Items != null && mail.Items.Count == 0;
            title.Text = mail.Card.GUI.Name;
            expires.Text = BsgoLocalization.Get("%$bgo.mail.expires%", mail.Expires);
            bgrnd.IsRendered = mail.Status == Mail.MailStatus.Unread;
            if (bgrnd.IsRendered)
            {
                if (i == 0)
                {
                    bgrnd.Texture = Options.QueueSelectTextureUp;
                }
                else if (i == total - 1)
                {
                    bgrnd.Texture = Options.QueueSelectTextureDown;
                }
                else
                {
                    bgrnd.Texture = Options.QueueSelectTextureNormal;
                }
                bgrnd.Size = Size;
            }
        }

        public GuiButton DeleteButton
        {
            get
            {
                return deleteButton;
            }
        }
        #region ISelectable implementation
        public void OnSelected()
        {
        }
        public void OnDeselected()
        {
        }
        #endregion
    }
}
