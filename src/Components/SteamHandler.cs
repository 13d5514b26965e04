/*
 * Static holder for the Steam session. InitializeSteam fills in the user, game and mod paths and
 * the admin flag once, and other components read these fields. LaunchSteamGame starts the game
 * executable from GamePath and hands the process to MonitorGameProcess, which polls until it
 * exits. Failures are not thrown to callers but reported through the static events, so subscribers
 * must attach before the calls that may raise them.
 */
using Facepunch.Steamworks;
using Microsoft.Maui.Controls;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace MxBikesLauncher.Components
{
    public class SteamHandler
    {
        /// <summary>
        /// Steam app ID used for SteamClient.Init, AppInstallDir and IsAppInstalled.
        /// </summary>
        public static uint AppID = 655500;
        public static string DocumentGamePath { get; set; }
        /// <summary>
        /// Set from Steam's install directory for AppID; LaunchSteamGame and
        /// LauncherHelper.IsReshadeInstalled build paths from it.
        /// </summary>
        public static string GamePath { get; set; }
        /// <summary>
        /// Null when the Documents folder has no PiBoSo/MX Bikes folder.
        /// </summary>
        public static string ModPath { get; set; }

        public static string SteamUserName { get; set; }
        public static SteamId UserSteamId { get; set; }
        public static string SteamAvatarURL { get; set; }

        public static Process GameProcess { get; set; }
        public static ImageSource AvatarSource { get; private set; }
        public static string ImageString;

        public static event Action<string> OnSteamError;
        public static event Action<string> OnErrorOccurred;
        public static event Action<string> OnUpdateRequired;
        public static event Action<string> OnLauncherError;

        /// <summary>
        /// When true, NavMenu ignores Play clicks.
        /// </summary>
        public static bool blockingPlayButton { get; set; } = false;
        public static bool isClientAdmin { get; set; } = false;
        /// <summary>
        /// Guard read at the start of InitializeSteam; it is also set after a caught failure, so
        /// later calls do not retry a failed init.
        /// </summary>
        public static bool _isInitialized = false;

        /// <summary>
        /// Order matters. The HTTP client must be set up before the update check and the backend
        /// calls. Every Steam value is read after SteamClient.Init. Any exception outside the update
        /// check goes to OnErrorOccurred and still marks init as done.
        /// </summary>
        public static async Task InitializeSteam()
        {
            if(_isInitialized)
            {
                return;
            }
            try
            {
                SteamClient.Init(AppID, true);

                if (!SteamClient.IsValid)
                {

                    string error = "Steam isn't running or inactive steam session!";
                    OnErrorOccurred?.Invoke(error);
                    SteamClient.Shutdown();

                }
                HttpClient.InitializeHttpClient();

                // Only raises the event. The rest of startup continues whether or not an update is
                // needed, and also when the check fails (update server unreachable, no version key).
                try
                {
                    if(await UpdateChecker.isUpdateRequired())
                    {
                        OnUpdateRequired?.Invoke("Launcher Update required! Press ok to install new version: " + UpdateChecker.ServerVersion);
                    }
                }
                catch (Exception)
                {
                }

                UserAuthorize userAuthorize = new UserAuthorize()
                {
                    SteamId = SteamClient.SteamId.ToString(),
                    Username = SteamClient.Name,
                    IsStarted = true,
                };
                await HttpClient.clientHttp.PostAsJsonAsync("Launcher/user/authorize", userAuthorize);


                GamePath = SteamApps.AppInstallDir(AppID);

                ModPath = FindPiBoSoFolder(); // Finde den Pfad unter Dokumente

                UserSteamId = SteamClient.SteamId;
                SteamUserName = SteamClient.Name;
                SteamAvatarURL = await HttpClient.Send($"Steam/getSteamAvatar?steamID={UserSteamId}");
                // An "Error" reply from Send is reported as too many requests; the string is still
                // stored in SteamAvatarURL.
                if (SteamAvatarURL == "Error")
                {
                    OnLauncherError?.Invoke("Too many requests. Please try again later.");
                }
                // Convert.ToBoolean accepts true or false in any letter case and gives false for
                // null. Any other reply throws FormatException, which the outer catch reports,
                // skipping the Discord setup.
                isClientAdmin = Convert.ToBoolean(await HttpClient.Send($"Launcher/isClientAdmin?steamID={UserSteamId}"));

                DiscordHandler.Initialize();
                _isInitialized = true;

            }
            catch (Exception ex)
            {
                string error = "Error initializing Steam: " + ex.Message;
                OnErrorOccurred?.Invoke(error);
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Looks for Documents/PiBoSo/MX Bikes and returns that path only if the folder exists.
        /// </summary>
        private static string FindPiBoSoFolder()
        {
            // Generiere den erwarteten Pfad
            string piBoSoPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PiBoSo", "MX Bikes");

            // Überprüfe, ob der Ordner existiert
            if (Directory.Exists(piBoSoPath))
            {
                return piBoSoPath;
            }

            // Wenn der Ordner nicht existiert, gebe null zurück
            return null;
        }

        public static void LaunchSteamGame(string appId)
        {
            try
            {
                // Asks the Steam API, not GamePath, whether the game is installed.
                if (!SteamApps.IsAppInstalled(AppID))
                {
                    OnSteamError?.Invoke("MxBikes is not installed!");
                    return;
                }

                // Process.Start can return null, in which case no monitoring starts.
                GameProcess = Process.Start(GamePath + "/mxbikes.exe");
                if (GameProcess != null)
                {
                    _ = Task.Run(MonitorGameProcess);
                }
            }
            catch (Exception ex)
            {
                OnSteamError?.Invoke("Error while starting the game: " + ex.Message);
            }
        }

        /// <summary>
        /// Polls HasExited once a second and returns when the process ends; any exception ends the
        /// loop silently, and nothing further runs after exit.
        /// </summary>
        public static async Task MonitorGameProcess()
        {
            if (GameProcess == null)
                return;
            try
            {
                while (!GameProcess.HasExited)
                {
                    await Task.Delay(1000);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// JSON body posted to the authorize endpoint during InitializeSteam, with IsStarted set to
        /// true.
        /// </summary>
        public class UserAuthorize
        {
            public String Username { get; set; }
            public String SteamId { get; set; }
            public bool IsStarted { get; set; }
        }
    }
}
