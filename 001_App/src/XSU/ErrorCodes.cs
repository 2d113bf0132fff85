/*
 * Shared result constants: seven numeric codes and twelve error-name strings.
 */
using Microsoft.Win32;

namespace XSU
{
    static class ErrorCodes
    {
        /// <summary>
        /// Plain integers. Nothing here links a numeric code to an error string.
        /// </summary>
        internal const int ResultCodeA = 4417;
        internal const int ResultCodeB = 3140;
        internal const int ResultCodeC = 5811;
        internal const int ResultCodeD = 1763;
        internal const int ResultCodeE = 6071;
        internal const int ResultCodeF = 8316;
        internal const int ResultCodeG = 8007;
        /// <summary>
        /// Some strings differ from their identifiers: NotFoundError is "NO_FOUND_ERROR" and
        /// UserNotFoundError is "USER_NO_FOUND_ERROR". Compare against these constants rather than
        /// retyping the text.
        /// </summary>
        internal const string NotFoundError = "NO_FOUND_ERROR";
        internal const string ArgumentsError = "ARGUMENTS_ERROR";
        internal const string BlockedError = "BLOCKED_ERROR";
        internal const string ExpiredError = "EXPIRED_ERROR";
        internal const string MaxActError = "MAX_ACT_ERROR";
        internal const string TrialUsedError = "TRIAL_USED_ERROR";
        internal const string InternalError = "INTERNAL_ERROR";
        internal const string UserNotFoundError = "USER_NO_FOUND_ERROR";
        internal const string ServerError = "SERVER_ERROR";
        internal const string DatesMatchError = "DATES_MATCH_ERROR";
        internal const string AlreadyVerifiedError = "ALREADY_VERIFIED_ERROR";
        internal const string MissingSfidfError = "NO_SFIDF_ERROR";
    }
}
