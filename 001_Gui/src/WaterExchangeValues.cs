/// <summary>
/// Holds the numbers for one water-for-cubit exchange: the limit, the water in the hold, both
/// amounts and a float rate.
/// </summary>
public class WaterExchangeValues
{
	public WaterExchangeValues()
	{
	}

	public uint MaxWaterAmountExchange;

	public uint WaterInHold;

	public uint WaterAmountExchange;

	public uint CubitAmountExchange;

	public float WaterCubitExchangeRate;
}
