/// <summary>
/// Immutable value pairs for reporting changes. DataChangeSpeed holds a speed mode with a speed
/// change; DataChangeValue holds an old and a new float. All fields are readonly and are set only
/// by the constructors.
/// </summary>
public struct DataChangeSpeed {
    readonly private ShipControlsBase.SpeedMode speedMode;
    readonly private float speedChange;

    public DataChangeSpeed(ShipControlsBase.SpeedMode speedMode, float speedChange) {
        this.speedMode = speedMode;
        this.speedChange = speedChange;
    }

    public ShipControlsBase.SpeedMode SpeedMode {
        get { return speedMode; }
    }

    public float SpeedChange {
        get { return speedChange; }
    }
}

public struct DataChangeValue {
    readonly private float valueOld;
    readonly private float valueNew;

    public DataChangeValue(float valueOld, float valueNew) {
        this.valueOld = valueOld;
        this.valueNew = valueNew;
    }

    public float ValueOld {
        get { return valueOld; }
    }

    public float ValueNew {
        get { return valueNew; }
    }

}
