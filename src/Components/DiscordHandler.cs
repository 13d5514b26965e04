/*
 * Keeps one shared Discord Rich Presence client and sets the status shown on the user's Discord
 * profile. Initialize must run before changeDiscordRPC, because changeDiscordRPC uses the static
 * client, which is null until Initialize assigns it. After connecting, Initialize shows an opening
 * "Running Launcher" presence.
 */
using System;
using System.Linq;
using DiscordRPC;
using DiscordRPC.Logging;

namespace MxBikesLauncher.Components
{
    internal class DiscordHandler
    {
        public static DiscordRpcClient client { get; set; }

        public static void Initialize()
        {
            client = new DiscordRpcClient("YOUR_DISCORD_APPLICATION_ID");

            // Only warnings and errors from the RPC library reach the console.
            client.Logger = new ConsoleLogger { Level = DiscordRPC.Logging.LogLevel.Warning };

            client.OnReady += (sender, e) =>
            {
                Console.WriteLine("Received Ready from user {0}", e.User.Username);
            };

            client.OnPresenceUpdate += (sender, e) =>
            {
                Console.WriteLine("Received Update! {0}", e.Presence);
            };

            client.Initialize();
            changeDiscordRPC("Running Launcher", "", "MXB Launcher", "logo");
        }

        public static void changeDiscordRPC(string status, string details,string imageText, string imageKey)
        {
            // The status argument becomes the State line and details becomes the Details line. The
            // image key selects the large image asset, and imageText is shown as its hover text.
            client.SetPresence(new RichPresence
            {
                Details = details,
                State = status,
                Assets = new Assets
                {
                    LargeImageKey = imageKey,
                    LargeImageText = imageText,
                }
            });
        }
    }
}
