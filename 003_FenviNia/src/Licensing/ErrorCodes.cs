/*
 * Keeps error identifiers as compile-time constants, in two sets: six numeric codes and twelve
 * string tokens.
 */
namespace Licensing
{
  internal static class ErrorCodes
  {
    #region CONSTANTS

    /// <summary>
    /// Because these are const, each use takes the literal value when it is compiled.
    /// </summary>
    internal const int NumericErrorCode1 = 4417;
    internal const int NumericErrorCode2 = 3140;
    internal const int NumericErrorCode3 = 5811;
    internal const int NumericErrorCode4 = 1763;
    internal const int NumericErrorCode5 = 6071;
    internal const int NumericErrorCode6 = 8316;

    /// <summary>
    /// Token text does not always match the member name, so compare against the constant rather
    /// than retyping it: NotFoundError holds NO_FOUND_ERROR.
    /// </summary>
    internal const string NotFoundError = "NO_FOUND_ERROR";
    internal const string ArgumentsError = "ARGUMENTS_ERROR";
    internal const string BlockedError = "BLOCKED_ERROR";
    internal const string ExpiredError = "EXPIRED_ERROR";
    internal const string MaxActivationsError = "MAX_ACT_ERROR";
    internal const string TrialUsedError = "TRIAL_USED_ERROR";
    internal const string InternalError = "INTERNAL_ERROR";
    internal const string UserNotFoundError = "USER_NO_FOUND_ERROR";
    internal const string ServerError = "SERVER_ERROR";
    internal const string DatesMatchError = "DATES_MATCH_ERROR";
    internal const string AlreadyVerifiedError = "ALREADY_VERIFIED_ERROR";
    internal const string NoSfidfError = "NO_SFIDF_ERROR";

    #endregion CONSTANTS
  }
}
