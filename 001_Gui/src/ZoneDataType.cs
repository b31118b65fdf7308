// The zones browser lists active zones before upcoming ones, in this order.
public enum ZoneDataType
{
    Active,
    Upcoming
}
