/*
 * Groups string constants for error and message codes in two classes. AuthErrorCodes holds
 * lowercase snake_case codes, some ending in a parenthesized rule name. MessageCodes holds short
 * codes that start with "mb".
 */
namespace Presence2
{
    /// <summary>
    /// Each member is const, so the compiler copies its value into every place that uses it.
    /// </summary>
    internal class AuthErrorCodes
    {
        internal const string ServerError = "server_error";
        internal const string InvalidRequest = "invalid_request";

        // AuthenticationApi
        internal const string InvalidEmailOrPassword       = "invalid_email_or_password";
        internal const string InvalidPasswordLength         = "invalid_password_length";
        internal const string AlreadyVerifiedUser     = "already_verified_user";

        /// <summary>
        /// These six codes all start with "invalid_password_pattern" and differ only in the rule
        /// name in parentheses, so a test on that prefix alone matches every one of them.
        /// </summary>
        internal const string InvalidPasswordPatternAlphanumeric   = "invalid_password_pattern(alphanumeric)";
        internal const string InvalidPasswordPatternDisallowChar  = "invalid_password_pattern(disallow_char)";
        internal const string InvalidPasswordPatternConsecutive    = "invalid_password_pattern(consecutive)";
        internal const string InvalidPasswordPatternRepetitive     = "invalid_password_pattern(repetitive)";
        internal const string InvalidPasswordPatternDefective      = "invalid_password_pattern(defective)";
        internal const string InvalidPasswordPatternPersonal       = "invalid_password_pattern(personal)";
        internal const string InvalidClient = "invalid_client";
        internal const string InvalidGrant             = "invalid_grant";
        internal const string InvalidUser              = "invalid_user";
        internal const string ExpiredPassword                = "expired_password";
        internal const string LockedUser               = "locked_user";
        internal const string UnverifiedUser           = "unverified_user";
        internal const string UnsupportedGrantType    = "unsupported_grant_type";
        internal const string UnauthorizedClient       = "unauthorized_client";
        internal const string UnsupportedTokenType    = "unsupported_token_type";
        internal const string PolicyNotEnableSquareService  = "policy_not_enable_square_service";  
        
        internal const string AccessDenied            = "access_denied";
        // SquareApi
        internal const string NotJoinedUser           = "not_joined_user";
    }

    /// <summary>
    /// The digits in each constant's name match its value after the "mb" prefix; for example,
    /// Code0711 is "mb0711". The numbering skips from 0720 to 0722 and then to 0762.
    /// </summary>
    internal class MessageCodes
    {
        internal const string Code0711 = "mb0711";
        internal const string Code0712 = "mb0712";
        internal const string Code0713 = "mb0713";
        internal const string Code0714 = "mb0714";
        internal const string Code0715 = "mb0715";
        internal const string Code0716 = "mb0716";
        internal const string Code0717 = "mb0717";
        internal const string Code0718 = "mb0718";
        internal const string Code0719 = "mb0719";
        internal const string Code0720 = "mb0720";

        internal const string Code0722                    = "mb0722";

        internal const string Code0762  = "mb0762";
    }
} 
