/*
 * Shows a tooltip for one level on a system's upgrade bar: the required skill and the level it
 * needs. The constructor builds the panels from a layout resource. TryToShow stores the system and
 * level, then appears. Update rebuilds the text and colour on each call while a loaded system is
 * set. Hide clears the system, which stops that refresh.
 */
using BsgoEditor.GUIEditor;
using System.Collections.Generic;
using UnityEngine;

public class GUIShopUpgradeBarTooltip : GUIShopTooltipBox
{
    private GUILabelNew textLabel;
    private ShipSystem system;
    private int level;

    public GUIShopUpgradeBarTooltip(SmartRect parent) :
        base(parent)
    {
        JWindowDescription windowDescription = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/EquipBuyPanel/DetailsWindow/gui_upgradebar_tooltip_layout");
        GUIImageNew backgroundImage = (windowDescription["background_image"] as JImage).CreateGUIImageNew(root);
        // The tooltip root takes the background image's size, so the box fits the texture.
        root.Width = backgroundImage.Width;
        root.Height = backgroundImage.Height;
        AddPanel(backgroundImage);

        textLabel = (windowDescription["text_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(textLabel);
    }

    public void TryToShow(float2 absPos, ShipSystem system, int level)
    {
        this.system = system;
        this.level = level;

        Appear(absPos);
    }

    public override void Hide()
    {
        system = null;

        Disappear();
    }

    public override void Update()
    {
        if (system != null && system.IsLoaded)
        {
            int skillLevel = 0;
            List<PlayerSkill> skills = null;
            Color color = Color.white;

            // A false result means the skill requirement for this level is not met, so the line
            // turns red. The true branch leaves the colour white.
            if (!Game.Me.RequiresSkillsForSystem(system, level, out skillLevel, out skills) && skills.Count > 0)
            {
                textLabel.Text = "%$bgo.EquipBuyPanel.DetailsWindow.gui_upgradebar_tooltip_layout.text_label%%br%" + skills[0].Name + " - " + skillLevel;

                color = new Color(0.96f, 0.13f, 0.13f);
            }
            else if (skills.Count > 0)
            {
                textLabel.Text = "%$bgo.EquipBuyPanel.DetailsWindow.gui_upgradebar_tooltip_layout.text_label%%br%" + skills[0].Name + " - " + skillLevel;
            }
            else
            {
                textLabel.Text = "%$bgo.shop.no_requires_skill%";
            }

            // Both colours are set together, so hovering does not change the red or white state.
            textLabel.NormalColor = textLabel.OverColor = color;
        }

        base.Update();
    }
}
