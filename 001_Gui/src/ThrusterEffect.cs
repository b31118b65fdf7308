// One reason for a ship's manoeuvring thrusters to fire during a tick.
public abstract class ThrusterEffect
{
}
