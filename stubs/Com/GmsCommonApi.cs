/*
 * Stand-in for the Google Play services Java bindings: the Com.Google.Android.Gms.Common.Api types
 * that src/Com names (Status, PendingResult<R>, GoogleApiClient). Nothing in src calls them.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    // R would be a Result (src/Com/.../Result.cs), which this project cannot see.
    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}
