// Read as a uint from the FTL mission result.
public enum FtlRanks : uint
{
    Bronze = 0,
    Silver = 1,
    Gold = 2,
    Platinum = 3,
}
