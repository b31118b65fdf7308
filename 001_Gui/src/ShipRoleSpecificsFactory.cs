/*
 * Chooses the camera, controls, HUD extras and camera modes for a player ship from one flight mode
 * fixed at construction. DetermineFlightModel picks Cams when the ship has the Dogfight aspect and
 * Bams otherwise, including for a null ship. Every other method switches on that stored mode.
 */
using System;
using System.Collections.Generic;

public class ShipRoleSpecificsFactory
{
    private readonly FlightMode flightMode;
    private readonly PlayerShip playerShip;

    public ShipRoleSpecificsFactory(PlayerShip playerShip)
    {
        this.playerShip = playerShip;
        flightMode = DetermineFlightModel();
    }

    public FlightMode DetermineFlightModel()
    {
        FlightMode mode = FlightMode.Bams;

        if (playerShip == null)
        {
            return mode;
        }

        if (playerShip.HasAspect(ShipAspect.Dogfight))
        {
            mode = FlightMode.Cams;
        }
        else
        {
            mode = FlightMode.Bams;
        }

        return mode;
    }

    public Type GetSpecificCameraBehaviour()
    {
        switch (flightMode)
        {
            case FlightMode.Cams:
                return typeof(SpaceCameraStrikes);
            default:
                return typeof(SpaceCameraTacticals);
        }
    }

    public ShipControlsBase CreateShipSpecificControls()
    {
        switch (flightMode)
        {
            case FlightMode.Cams:
                return new ShipControlsForStrikes();
            default:
                return new ShipControlsForTacticals();
        }
    }

    public List<IGUIPanel> CreateSpecialHudElements()
    {
        var specialElements = new List<IGUIPanel>();

        // Only Cams adds a panel. The shared GuiHudStrikesMouseMovementIndicators instance is
        // registered with the GUI manager and also returned, so the caller receives a panel that
        // is already added.
        if (flightMode == FlightMode.Cams)
        {
            IGUIPanel element = GuiHudStrikesMouseMovementIndicators.Instance;
            specialElements.Add(element);
            Game.GUIManager.AddPanel(element);
        }

        return specialElements;
    }

    public List<SpaceCameraBase.CameraMode> GetSupportedCameraModes()
    {
        switch (flightMode)
        {
            case FlightMode.Bams:
                return SpaceCameraTacticals.SupportedCameraModes;
            case FlightMode.Cams:
                return SpaceCameraStrikes.SupportedCameraModes;
            
            default:
                // Only Bams and Cams are mapped; any other FlightMode value throws.
                throw new ArgumentOutOfRangeException();
        }
    }
}
