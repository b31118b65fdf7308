/*
 * Shows a pulsing threat label above the bottom center while the player is in combat and
 * IsCombatGuiShown is set.
 */
using Gui;
using UnityEngine;

public class GuiThreat : GuiPanel
{
    public GuiThreat()
    {
        threat.FontSize = 16;
        threat.Align = Align.MiddleCenter;
        AddChild(threat);
        Align = Align.DownCenter;
        PositionY = -220;
    }

	private float alphaValue = 1.0f;	
	private float delta = 1.0f;
    private readonly GuiLabel threat = new GuiLabel("%$bgo.misc.threat%", Color.white, Options.FontBGM_BT);

	public override void Update()
	{
	    threat.IsRendered = Game.Me.Stats.InCombat && IsCombatGuiShown;	

		if (threat.IsRendered)
		{
			// Alpha moves 2 units per second and reverses at 0 or 1, so it fades out and back in
			// about once per second; the clamp trims the overshoot.
			alphaValue += delta * Time.deltaTime * 2;
			if (alphaValue < 0 || alphaValue > 1)
			{
				delta = -delta;
			}
			alphaValue = Mathf.Clamp01(alphaValue);
			
            var guiColor = threat.NormalColor;
		    guiColor.a = alphaValue;
			threat.NormalColor = threat.OverColor = guiColor;
		}		
	}

    /// <summary>
    /// Never reports a point as inside, so the panel does not take mouse hits.
    /// </summary>
    public override bool Contains(float2 point)
    {
        return false;
    }

    public bool IsCombatGuiShown { get; set; }
}
