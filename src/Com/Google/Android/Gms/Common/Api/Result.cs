namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// A result of an API call. This is the result for asynchronous API calls, i.e. a
    /// <see cref="com.google.android.gms.common.api.PendingResult"/> for the given API call.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Status of the call. Check it before reading any payload from the result.
        /// </summary>
        Status getStatus();
    }
}
