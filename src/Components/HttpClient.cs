namespace MxBikesLauncher.Components
{
    internal class HttpClient
    {
        public static System.Net.Http.HttpClient clientHttp { get; set; } = null!;
        public static void InitializeHttpClient()
        {
            // All requests share this client, with a 10 second timeout and relative paths resolved
            // against the base address.
            clientHttp = new System.Net.Http.HttpClient
            {
                Timeout = TimeSpan.FromSeconds(10),
                BaseAddress = new Uri("http://203.0.113.10:5000/")
            };
        }

        /// <summary>
        /// Any status other than 200 yields the literal "Error", so callers cannot tell it from a
        /// body reading "Error".
        /// </summary>
        public static async Task<string> Send(string data)
        {
            string response = string.Empty;

            // A timeout or network failure throws here instead of returning "Error".
            var result = await clientHttp.GetAsync(data);
            response = result.Content.ReadAsStringAsync().Result;

            if(result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return response;
            }

            return "Error";
        }
    }
}
