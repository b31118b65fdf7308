/// <summary>
/// Plain holder for a target space object, an on flag and a cast time.
/// </summary>
public class AbilityValidation
{
	public SpaceObject Target;

	public bool On;

	public float CastedTime;
}
