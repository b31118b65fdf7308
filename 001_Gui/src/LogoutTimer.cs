using Gui;
using UnityEngine;

public class LogoutTimer : GuiPanel
{
    private const float UPDATE_INTERVAL = 0.1f;
    private GuiLabel text;
    private GuiLabel timeLeft;
    private float delay = 10.0f;
    private float timeToClose = 0.0f;
    private float updateInterval;

    public LogoutTimer()
    {
        Gui.Loaders.Load(this, "GUI/Options/logout_timer_layout");
        text = Find<GuiLabel>("text");
        timeLeft = Find<GuiLabel>("timeLeft");

        Find<GuiButton>("cancel").Pressed = () =>
        {
            SceneProtocol.GetProtocol().RequestStopDisconnect();
            Close();
        };
        Align = Gui.Align.UpCenter;
        Position = new Vector2(0,125);
        IsRendered = false;
    }

    public float Delay
    {
        get
        {
            return delay;
        }
        set
        {
            delay = value;
        }
    }
    public void Show()
    {
        timeToClose = delay;
        IsRendered = true;
        Game.RegisterDialog(this, true);
    }

	public override void Update()
	{
		timeToClose -= Time.deltaTime;
        updateInterval -= Time.deltaTime;
        if (updateInterval <= 0)
        {
            if (timeToClose <= 1 && timeLeft.Text != string.Empty)
            {
                text.Text = "%$bgo.option_buttons.confirmed_logout%";
                text.PositionX -= 20;
                text.SizeX += 20;
                timeLeft.Text = string.Empty;
            }
            else if (timeToClose > 1)
            {
                timeLeft.Text = (int)timeToClose + " %$bgo.option_buttons.seconds%";
            }
            updateInterval = UPDATE_INTERVAL;
        }
        if (timeToClose < 0)
        {
            Close();
        }
	}
    private void Close()
    {
        Game.UnregisterDialog(this);
        IsRendered = false;
    }
}
