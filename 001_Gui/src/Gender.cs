/// <summary>
/// Two genders, where Male is zero and so the default.
/// </summary>
public enum Gender
{
    Male,
    Female,
}
