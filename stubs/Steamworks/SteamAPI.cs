// Stand-in for Steamworks.NET's SteamAPI (namespace Steamworks), the Steam client sign-in that
// csSteamManager starts for the Steam build. There is no Steam client here: Init signs in at once.
namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init() { return true; }
    }
}
