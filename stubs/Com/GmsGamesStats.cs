/*
 * Stand-in for the Google Play services Java bindings: Com.Google.Android.Gms.Games.Stats
 * .Stats_LoadPlayerStatsResultObject, named by src/Com/.../Stats.cs. Nothing in src calls it.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
