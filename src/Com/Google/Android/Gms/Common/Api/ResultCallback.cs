namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Receives the <see cref="com.google.android.gms.common.api.Result"/> from asynchronous APIs.
    /// </summary>
    /// <typeparam name="R">the type of the <see cref="com.google.android.gms.common.api.Result"/> the client
    /// expects to receive</typeparam>
    public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// Called when the asynchronous call finishes. R fixes which result type arrives, so no
        /// cast is needed.
        /// </summary>
        void onResult(R arg_Result_1);
    }
}
