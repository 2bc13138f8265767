namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// The result of an operation attempted on an API Client
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Returns a status object that describes the overall result of the operation.
        /// </summary>
        Status getStatus();
    }
}
