/*
 * Defines two byte-backed enums with explicit values, so each member maps to one fixed byte: one
 * lists request kinds, the other lists response outcome codes.
 */
namespace WpfTesting
{
    public enum RequestMsgType : byte
    {
        Login = 1,
        Register = 2,
    }

    public enum LoginServerResponseType : byte
    {
        UserLoginCorrect = 0,
        CypherError = 1,
        CannotFindNamePwCombination = 2,
        UserAlreadyExists = 3,
        UserSuccessfullyCreated = 4,
        UserBanned = 5,
        RateLimit = 6,
        AdminBan = 7,
        OverallError = 8,
        MissingPermissionsToJoin = 9,
        AccountCreationDisabled = 10,
    }
}
