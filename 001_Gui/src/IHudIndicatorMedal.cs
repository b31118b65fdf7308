/// <summary>
/// Indicator part that rebuilds its medal display on UpdateMedals.
/// </summary>
public interface IHudIndicatorMedal
{
    void UpdateMedals();
}
