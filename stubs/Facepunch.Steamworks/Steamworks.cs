// Stand-in for the Steam client as the Facepunch.Steamworks package shows it (that package is not
// served here). Only the members the launcher calls. The signed-in user comes from STEAM_USER and
// STEAM_ID; with either missing Steam counts as not running. STEAM_GAME_DIR is the game's folder.
namespace Facepunch.Steamworks
{
    public struct SteamId
    {
        public ulong Value;

        public override string ToString() => Value.ToString();
    }

    public static class SteamClient
    {
        private static bool running;

        public static bool IsValid => running;

        public static SteamId SteamId => running
            ? new SteamId { Value = ulong.Parse(Environment.GetEnvironmentVariable("STEAM_ID")!) }
            : throw new InvalidOperationException("Steam is not running");

        public static string Name => running
            ? Environment.GetEnvironmentVariable("STEAM_USER")!
            : throw new InvalidOperationException("Steam is not running");

        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            running = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STEAM_USER"))
                && !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STEAM_ID"));
        }

        public static void Shutdown() => running = false;
    }

    public static class SteamApps
    {
        public static string AppInstallDir(uint appid) => Environment.GetEnvironmentVariable("STEAM_GAME_DIR") ?? "";

        public static bool IsAppInstalled(uint appid) => Directory.Exists(AppInstallDir(appid));
    }
}
