using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace MxBikesLauncher.Components
{
    internal class UpdateChecker
    {
        public static string ClientVersion = "1.0.1.7";
        public static string ServerVersion {  get; set; }
        public static async Task<bool> isUpdateRequired()
        {
            // Throws if the request fails or the JSON has no "version" key. InitializeSteam then
            // skips the update check and goes on with startup.
            ServerVersion = JObject.Parse(await HttpClient.clientHttp.GetStringAsync("https://cdn.updates.example/MxBikesLauncher/Updater/version.json"))["version"].ToString();


            // Plain string inequality, so a server version older than the client also counts as an
            // update.
            if (ClientVersion != ServerVersion)
            {
                return true;
            }
            else
            {
                return false;
            }
          
        }
    }
}
