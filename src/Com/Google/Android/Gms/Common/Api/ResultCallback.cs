namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// The callback interface to be implemented by those requiring result delivery.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Called when a pending result becomes available.
        /// </summary>
        void onResult(R result);
    }
}
