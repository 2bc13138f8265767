/*
 * Stand-in for the Google Play Games plug-in: GooglePlayGames.Native.PInvoke.PlatformConfiguration,
 * named by src's IClientImpl only (there is no native client here).
 */
namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
