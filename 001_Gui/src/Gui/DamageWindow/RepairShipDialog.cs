/*
 * Repair dialog for one hangar ship that offers a repair paid in titanium or in cubits, up to a
 * chosen percentage of the card's full durability. Ships whose card allows only cubit repair get a
 * greyed, inert titanium button. Each button first checks the hold against the cost, then either
 * repairs and closes or shows an info box with the amount needed.
 */
using Gui;
using Gui.DamageWindow;
using UnityEngine;

namespace Gui.DamageWindow
{

public class RepairShipDialog : RepairDialog {

    private HangarShip ship;

    public RepairShipDialog(HangarShip ship): base(null)
    {
        this.ship = ship;

        repairButton.Align = Align.UpLeft;
        repairButton.Position = new Vector2(15f, repairButton.Position.y);
        if(ship.Card.CubitOnlyRepair){
            repairButton.OverTexture = repairButton.NormalTexture;
            repairButton.Label.NormalColor = Color.gray;
            repairButton.Label.OverColor = Color.gray;
            repairButton.Pressed = null;
        }else{
            repairButton.OverTexture = overTexture;
            repairButton.Label.NormalColor = Color.white;
            repairButton.Label.OverColor =  Color.white;
            repairButton.Pressed = new AnonymousDelegate( () => {
                if(Game.Me.Hold.Titanium >= GetCost()){
                    // The repair amount is the target share of full durability minus the current
                    // durability, in absolute points.
                    ship.Repair(((ship.Card.Durability * rc.Value / 100.0f) - ship.Durability), false);
                    Close();
                }else{
                    new InfoBox( BsgoLocalization.Get("%$bgo.etc.dw_no_titanium%", GetCost().ToString("0")) ).Show(this);
                }
            });
        }

        repairCubitsButton.Pressed = new AnonymousDelegate( () => {
            if(Game.Me.Hold.Cubits > GetCubitsCost()){
                ship.Repair(((ship.Card.Durability * rc.Value / 100.0f) - ship.Durability), true);
                Close();
            }else{
                new InfoBox( BsgoLocalization.Get("%$bgo.etc.dw_no_cubits%", GetCubitsCost().ToString("0")) ).Show(this);
            }
        });

    }

    override protected void FillValues( GuiLabel name, GuiLabel currentDurability, RepairToContainer rc, GuiLabel costTitanium, GuiLabel costCubits )
    {
        if(null == ship) return;

        name.Text = ship.GUICard.Name;
        currentDurability.Text = ship.Durability.ToString("0.0") + " / " + ship.Card.Durability.ToString("0.0") + " (" + (ship.Quality * 100.0f).ToString("0.") + "%)";
        // The lowest selectable target is one point above the current whole percentage, capped at
        // 100; quality 0.734 gives 74.
        rc.MinValue = ((int)(ship.Quality * 100.0f)) + 1;
        if(rc.MinValue > 100) rc.MinValue = 100;

        DWEnvironment dwenv = this.GetEnvironment<DWEnvironment>();
        if(null == dwenv.itemTitanium) return;
        costTitanium.Text = this.GetCost().ToString("0") + " %$bgo.common.titanium_c%";
        costCubits.Text = this.GetCubitsCost().ToString("0") + " %$bgo.common.cubits_c%";
    }

    [Gui2Editor]
    private float GetDeltaDurability()
    {
        // The code reads rc.Value as a percentage. Example: card durability 1000, rc.Value 90 and
        // quality 0.734 give 1000 × (0.9 − 0.734) = 166 points.
        return (ship.Card.Durability * ( (float)rc.Value / 100.0f - ship.Quality));
    }

    [Gui2Editor]
    private float GetCost()
    {
        // Rounded up, so a fractional cost is charged as the next whole unit.
        return Mathf.Ceil(GetDeltaDurability() * StaticCards.GlobalCard.TitaniumRepairCard);
    }

    [Gui2Editor]
    private float GetCubitsCost()
    {
        return Mathf.Ceil(GetDeltaDurability() * StaticCards.GlobalCard.CubitsRepairCard);
    }
}

}
