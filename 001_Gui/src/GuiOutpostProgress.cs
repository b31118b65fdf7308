/*
 * Shows a top-left status column: sector name, outpost progress or repair time, server name,
 * server time, and optionally FPS and ping. Draw counts repaint frames to compute FPS about once a
 * second. PeriodicUpdate refreshes the texts. A 5-second timer child calls Ping, which resolves
 * the host once, restarts a Ping measurement on each tick, and reports ping and FPS to the event
 * stream on every hundredth tick.
 */
using System;
using UnityEngine;
using Gui;

public class GuiOutpostProgress : QueueHorizontal
{
    const float UPDATE_RATE = 1f;
    /// <summary>
    /// The counters reset after five FPS updates, so each reading averages roughly the last one to
    /// five seconds.
    /// </summary>
    const int FRAME_RESET = 4;

    readonly GuiLabel sectorName = new GuiLabel("sectorName");
    readonly GuiLabel outpostProgress = new GuiLabel("outpostProgress");
    readonly GuiLabel serverTime = new GuiLabel("serverTime");
    readonly GuiLabel serverName = new GuiLabel("serverName");
    readonly GuiLabel fpsLabel = new GuiLabel("fps");
    readonly GuiLabel pingLabel = new GuiLabel("ping");

    int frameCount = 0;
    float fps = 0;
    float nextUpdate = 0;
    float time = 0;
    int updateCount = 0;

    int pingCount = 0;
    Ping ping;
    string ip = null;

    public GuiOutpostProgress()
    {
        PositionX = 10;
        PositionY = 10;
        Align = Gui.Align.UpLeft;
		ContainerAutoSize = true;
		// The progress text uses the player's faction colour for both normal and hover states.
		outpostProgress.OverColor = outpostProgress.NormalColor = Game.Me.Faction == Faction.Colonial ? TargetColorsLegacyBrackets.colonialColor : TargetColorsLegacyBrackets.cylonColor;
        AddChild(sectorName);
        AddChild(outpostProgress);
        AddChild(serverName);
        AddChild(serverTime);
        AddChild(pingLabel);
        AddChild(fpsLabel);
        
        fpsLabel.Font = Options.FontVerdana;
        fpsLabel.FontSize = 10;
        
        
        pingLabel.Font = Options.FontVerdana;
        pingLabel.FontSize = 10;
        
        serverName.Text = ServerName(Game.Me.ChatProjectID);
        serverName.AllColor = Color.gray;

        AddChild(new Gui.Timer(1f));
        // The second timer drives Ping every five seconds.
        AddChild(new Gui.Timer(5f, Ping));

        nextUpdate = Time.time + UPDATE_RATE;
    }

    public static bool ShowFps { get; set; }

    public override void PeriodicUpdate()
    {
        // The sector name updates even when the galaxy map is not yet loaded. The return below
        // leaves the other texts unchanged until the map loads.
        sectorName.Text = SpaceLevel.GetLevel().Card.GUICard.Name.ToUpper();;
        var s = Game.Galaxy.GetStar(SpaceLevel.GetLevel().ServerID);

        if (!StaticCards.GalaxyMap.IsLoaded)
            return;
            
        if (s != null && s.CanOutpost)
        {
            if (s.IsOutpostBlocked)
            {
                outpostProgress.Text = BsgoLocalization.Get("%$bgo.etc.outpost_repairing%", Tools.FormatTime(s.OutpostBlockedEndtime - Time.time));
            }
            else
            {
                float value = 0;
				// Points are divided by 10 and clamped to 0 to 300. For example, 1234 points shows
				// "123.4", and 5000 points shows "300.0".
				value = Mathf.Clamp(s.MyFactionOutpostPoints / 10.0f, 0.0f, 300.0f);
				outpostProgress.Text = BsgoLocalization.Get("%$bgo.etc.outpost_progress%", value.ToString("F1"));
            }
        }
        else
        {
            outpostProgress.Text = "%$bgo.etc.outpost_na%";
        }

        serverTime.Text = Game.TimeSync.ServerLocalDateTime.ToString();
        
        if (!ShowFps)
            return;
        
        fpsLabel.Text = " FPS: " + (int)fps;
        Color c;

        // Thresholds: above 54 is green, 40 to 54 is yellow, 20 to 39 is orange (1, 165/255, 0),
        // and anything lower is red. For example, 45 fps shows in yellow.
        if (fps > 54)
        {
            c = Color.green;
        }
        else if (fps > 39)
        {
            c = Color.yellow;
        }
        else if (fps > 19)
        {
            c = new Color(1.0f, 165.0f / 255.0f, 0.0f);
        }
        else
        {
            c = Color.red;
        }

        fpsLabel.NormalColor = fpsLabel.OverColor = c;
        // A dash is shown until the current measurement finishes. Ping gives its time in
        // milliseconds.
        pingLabel.Text = " Ping: " + (ping != null && ping.isDone ? ping.time.ToString() : "-");
    }

    public override void Draw()
    {
        base.Draw();

        // IMGUI calls Draw for several event types in each frame, so only Repaint events count,
        // and each rendered frame is counted once.
        if (Event.current.type != EventType.Repaint)
        {
            return;
        }

        fpsLabel.IsRendered = pingLabel.IsRendered = ShowFps;

        frameCount++;
        time += Time.deltaTime;

        if (Time.time <= nextUpdate)
        {
            return;
        }

        nextUpdate = Time.time + UPDATE_RATE;
        fps = frameCount/time;

        // The fifth completed update clears the counters, so the next average starts fresh.
        if ((++updateCount) > FRAME_RESET)
        {
            updateCount = 0;
            frameCount = 0;
            time = 0;
        }
    }

    /// <summary>
    /// Maps known chat project ids to display names; an unknown id gives an empty string.
    /// </summary>
    private string ServerName(uint projectId)
    {
        string name = string.Empty;
        switch (projectId)
        {
            case 554:
                name = "Gemenon";
                break;
            case 819:
                name = "Earth";
                break;
            case 562:
                name = "Sagittaron";
                break;
            case 553:
                name = "Caprica";
                break;
            case 548:
                name = "Aquaria";
                break;
            case 495:
                name = "Scorpia";
                break;
            case 561:
                name = "Picon";
                break;
            case 475:
                name = "Hamburgton";
                break;
            case 860:
                name = "EU";
                break;
            case 861:
                name = "US";
                break;
            case 474:
                name = "Kobol";
                break;
            case 455:
                name = "Tauron";
                break;
            case 311:
                name = "Libran";
                break;
            case 757:
                name = "Canceron";
                break;
            case 547:
                name = "Aerilon";
                break;
            case 980:
                name = "Troy";
                break;
            case 704:
                name = "Franciscoton";
                break;
            case 756:
                name = "Virgon";
                break;
        }
        return name;
    }

    private void Ping()
    {
        // A resolve failure leaves ip null, so resolution is tried again on the next tick, and no
        // ping is sent meanwhile.
        if (ip == null)
        {
            try
            {
                ip = ResolveIp(Game.ProtocolManager.Host);
            }
            catch (Exception)
            {
                return;
            }
        }

        if (ping != null)
        {
            // pingCount counts the pings started so far, so the report goes out on the ticks where
            // that count is a multiple of 100 and the previous ping has finished.
            if (ping.isDone && (pingCount % 100) == 0)
            {
                FacadeFactory.GetInstance().SendMessage(new LogToEventStreamMessage("client.performance.report", "ping", ping.time, "fps", (int)fps));
            }
            // The previous measurement is dropped whether or not it finished, so a ping slower
            // than five seconds is never shown.
            ping.DestroyPing();
        }

        ping = new Ping(ip);
        pingCount += 1;
    }

    private string ResolveIp(string host)
    {
        // The first resolved address is used; if none are returned, the host string itself is
        // pinged.
        var h = System.Net.Dns.GetHostEntry(host);

        if (h.AddressList.Length > 0)
        {
            System.Net.IPAddress ipAddress = h.AddressList[0];
            return ipAddress.ToString();
        }
        else
        {
            return host;
        }
    }
}
