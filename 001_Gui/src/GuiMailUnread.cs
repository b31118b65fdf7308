using Gui;
using Gui.Core;
using UnityEngine;

public class GuiMailUnread : GuiPanel
{
    private bool mouseEntered;
    private GuiButton button = new GuiButton(string.Empty, "GUI/Mail/envelope", "GUI/Mail/envelope_click", "GUI/Mail/envelope_over");

    public GuiMailUnread()
    {
        Align = Align.UpLeft;
        Position = new Vector2(70, 5);
        Size = button.Size;
        AddChild(button);

        AddChild(new Gui.Timer(0.5f, () =>
        {
            if (button.NormalTexture == ResourceLoader.Load<Texture2D>("GUI/Mail/envelope"))
            {
                button.NormalTexture = ResourceLoader.Load<Texture2D>("GUI/Mail/envelope_blink");
            }
            else
            {
                button.NormalTexture = ResourceLoader.Load<Texture2D>("GUI/Mail/envelope");
            }
        }));
        AddButtonBehaviour();
        Game.InputDispatcher.AddListener(this);
    }

    public static void CheckMail()
    {
        var mail = Game.GUIManager.Find<GuiMailUnread>();
        foreach (Mail r in Game.Me.MailBox)
        {
            if (r.Status == Mail.MailStatus.Unread)
            {
                if (mail == null)
                {
                    mail = new GuiMailUnread();
                    Game.GUIManager.AddPanel(mail, 0);
                    Game.InputDispatcher.AddListener(mail);
                }
                else
                {
                    mail.IsRendered = true;
                }
                return;
            }
        }
        if (mail != null)
        {
            mail.IsRendered = false;
        }
    }

    public override void Update()
    {
        base.Update();
		if (mouseEntered && Input.GetMouseButtonDown(0))
		{
			button.Pressed.Invoke();
		}
        if (Game.GUIManager.Find<GuiOutpostProgress>() != null)
        {
            Position = new Vector2(-Screen.width/2f + Game.GUIManager.Find<GuiOutpostProgress>().SizeX + 30, 10);
        }
    }

    private void AddButtonBehaviour()
    {
        button.Pressed = PressThisButton;
    }

    private void PressThisButton()
    {
        var characterStatusWindow = Game.GUIManager.Find<GUICharacterStatusWindow>();
        if (characterStatusWindow != null)
        {
            if (characterStatusWindow.IsRendered)
            {
                return;
            }
            characterStatusWindow.OpenMail();
        }
    }

    public override void MouseEnter(float2 position, float2 previousPosition)
    {
        base.MouseEnter(position, previousPosition);
        mouseEntered = true;
    }

    public override void MouseLeave(float2 position, float2 previousPosition)
    {
        base.MouseLeave(position, previousPosition);
        mouseEntered = false;
    }
}
