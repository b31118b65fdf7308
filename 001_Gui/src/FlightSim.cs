/*
 * Runs a standalone flight test scene: it builds a minimal game and space level, spawns a
 * decorative capital ship, the player's ship and a field of random obstacles, and drives the ship
 * from local input through a protocol emulator. Each frame input is flushed, the tick clock
 * advances, the emulator computes a new movement frame on each new tick, and the ship's position
 * and rotation are extrapolated from that frame to the current time.
 */
using UnityEngine;

public class FlightSim : MonoBehaviour
{
    private GameObject ship;

    private ShipRoleSpecificsFactory shipRoleFactory;

    private ShipControlsBase shipControls;
    private FlightSimGameProtocolEmulator flightSimGameProtocolEmulator;

    private float timeLastMovementUpdate;

    void Start()
    {
        // The game and space level must exist before the ship is loaded, since LoadShip registers
        // the ship with SpaceLevel.GetLevel().
        CreateFakedGameEnvironment();
        flightSimGameProtocolEmulator = new FlightSimGameProtocolEmulator();

        LoadGalactica();
        LoadShip("HumanT1Fighter", 1);

        // Obstacles come after the ship because their placement checks distance to the ship's
        // position.
        CreateSomeRandomObstacles(1000);

        Tick.Reset(Time.realtimeSinceStartup);
        FlightSimDebugSelection rightSideSelection = new FlightSimDebugSelection(flightSimGameProtocolEmulator.MovementOptions);
        Game.GUIManager.AddPanel(rightSideSelection);
        Game.InputDispatcher.AddListener(rightSideSelection);
    }

    void Update()
    {
        HandleInputs();

        Tick.Update(Time.realtimeSinceStartup);
        // Movement frames are only recomputed on tick boundaries; between ticks UpdateMovement
        // extrapolates from the last frame.
        if (Tick.IsNewTick())
            flightSimGameProtocolEmulator.UpdateMovementFrame(Tick.Current);
        UpdateMovement();
    }

    private void CreateFakedGameEnvironment()
    {
        Game.Create();
        GameObject spaceLevelObject = new GameObject("FlightSimSpaceLevel");
        FlightSimSpaceLevel spaceLevel = spaceLevelObject.AddComponent<FlightSimSpaceLevel>();
        // On a freshly loaded space level, this is what happens first
        spaceLevel.Initialize(new SpaceLevelProfile(1, 1, GameLocation.Unknown, 0));
        spaceLevel.Card.regulationCard = new RegulationCard(1);

        PlayerShip playerShip = new PlayerShip(0);
        spaceLevel.SetPlayerShip(playerShip);
    }

    private void LoadGalactica()
    {
        GameObject galactica = FlightSimUtils.FindPrefabByName("galactica");
        galactica = (GameObject)Instantiate(galactica);
        BgoUtils.CleanupModelForShopView(galactica);
        galactica.transform.position = new Vector3(-200, -100, 1000);
        galactica.transform.rotation = Quaternion.Euler(0, 135, 0);
    }

    private void LoadShip(string prefabName, byte tier)
    {
        // Replaces any earlier ship, then makes the new model the level's player ship and rebuilds
        // camera, protocols and input for its role.
        if (ship != null)
            Destroy(ship);
        ship = FlightSimUtils.FindPrefabByName(prefabName);
        ship = (GameObject)Instantiate(ship);
        ship.transform.rotation = Quaternion.identity;
        BgoUtils.CleanupModelForShopView(ship);
        FlightSimPlayerShip newPLayerShip = new FlightSimPlayerShip(0);
        newPLayerShip.InjectModel(ship);
        SpaceLevel.GetLevel().SetPlayerShip(newPLayerShip);
        shipRoleFactory = new ShipRoleSpecificsFactory(newPLayerShip);

        SetupFlightModel();
    }

    private void SetupFlightModel()
    {
        SetupCamera();
        SetupProtocols();
        SetupInput();
    }

    private void SetupCamera()
    {
        SpaceCameraBase cameraBehaviour = Camera.main.gameObject.GetComponent<SpaceCameraBase>();
        if (cameraBehaviour != null)
            Destroy(cameraBehaviour);

        // The role factory decides which camera component type replaces the existing one.
        System.Type specificCameraBehaviourType = shipRoleFactory.GetSpecificCameraBehaviour();
        SpaceCameraBase specificCameraBehaviour = (SpaceCameraBase)Camera.main.gameObject.AddComponent(specificCameraBehaviourType);
        SpaceLevel.GetLevel().InjectCamera(specificCameraBehaviour);
        Game.InputDispatcher.AddListener(specificCameraBehaviour);
        SpaceCameraBase.MouseWheel = MouseWheelBinding.Thrust; // Emulate story mission movement for convenience
    }

    private void SetupProtocols()
    {
        // Swaps the registered Game protocol for the emulator.
        Game.ProtocolManager.UnregisterProtocol(BgoProtocol.ProtocolID.Game);
        Game.ProtocolManager.RegisterProtocol(flightSimGameProtocolEmulator);
    }

    private void SetupInput()
    {
        shipControls = shipRoleFactory.CreateShipSpecificControls();
        shipControls.Enabled = true;
        Game.InputDispatcher.AddListener(shipControls);
    }

    private void CreateSomeRandomObstacles(int amount)
    {
        System.Collections.Generic.List<PrimitiveType> primitiveTypes = new System.Collections.Generic.List<PrimitiveType>();
        primitiveTypes.Add(PrimitiveType.Sphere);
        primitiveTypes.Add(PrimitiveType.Capsule);
        primitiveTypes.Add(PrimitiveType.Cube);
        primitiveTypes.Add(PrimitiveType.Cylinder);

        GameObject obstacleRegistry = new GameObject();

        for (int i = 0; i < amount; i++)
        {
            // Maps a random value in 0..1 to an index: value*4-0.5 spans -0.5..3.5 and the cast
            // truncates toward zero, so values below 0.375 give 0, up to 0.625 give 1, up to 0.875
            // give 2 and the rest give 3, a 37.5/25/25/12.5 percent split.
            int primitiveTypeDice = Mathf.Clamp((int)((Random.value * 4) - 0.5f), 0, primitiveTypes.Count - 1);

            // Positions fall in a 1000-unit cube centred on the origin; one within 0.1 units of
            // the ship is pushed out by the same random amount, up to 1000, on every axis.
            Vector3 position = new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f) * 1000;
            if ((position - ship.transform.position).sqrMagnitude < 0.01f)
                position += Vector3.one * Random.value * 1000;

            Quaternion rotation = Quaternion.Euler(Random.value * 360, Random.value * 360, Random.value * 360);

            GameObject myPrimitive = GameObject.CreatePrimitive(primitiveTypes[primitiveTypeDice]);
            myPrimitive.transform.position = position;
            myPrimitive.transform.rotation = rotation;
            myPrimitive.transform.parent = obstacleRegistry.transform;
        }
    }

    private void HandleInputs()
    {
        if (shipControls == null)
            return;

        shipControls.Update();
        shipControls.RequestFlush();
    }

    private void UpdateMovement()
    {
        float timeRightNow = Time.realtimeSinceStartup;
        // Seconds since the current tick began, used to extrapolate position and rotation past
        // that tick's frame.
        float timePassedSinceTick = (float)(timeRightNow - Tick.Current.Time);
        MovementFrame movementFrame = flightSimGameProtocolEmulator.MovementFrame;
        Game.Me.Ship.Position = movementFrame.GetFuturePosition(timePassedSinceTick);

        // On the first call timeLastMovementUpdate is still zero, so the interval passed on is the
        // whole time since startup.
        float movementUpdatesDeltaTime = timeRightNow - timeLastMovementUpdate;
        timeLastMovementUpdate = timeRightNow;
        ((FlightSimPlayerShip) SpaceLevel.GetLevel().GetPlayerShip()).InjectMovementUpdateDeltaTime(movementUpdatesDeltaTime);

        Game.Me.Ship.Rotation = movementFrame.GetFutureRotation(timePassedSinceTick);
    }
}
