namespace MxBikesLauncher.Components
{
    internal class HttpClient
    {
        public static System.Net.Http.HttpClient clientHttp { get; set; } = null!;
        public static void InitializeHttpClient()
        {
            // All requests share this client, with a 10 second timeout and relative paths resolved
            // against the base address. MXB_SERVER, when set, takes every request, absolute URLs
            // included.
            string? server = Environment.GetEnvironmentVariable("MXB_SERVER");
            clientHttp = new System.Net.Http.HttpClient(server == null ? new HttpClientHandler() : new ToServerHandler(new Uri(server)))
            {
                Timeout = TimeSpan.FromSeconds(10),
                BaseAddress = new Uri(server ?? "http://203.0.113.10:5000/")
            };
        }

        /// <summary>
        /// Sends each request to the given server, keeping its path and query.
        /// </summary>
        private class ToServerHandler(Uri server) : DelegatingHandler(new HttpClientHandler())
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.RequestUri = new Uri(server, request.RequestUri!.PathAndQuery);
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// Any status other than 200 yields the literal "Error", so callers cannot tell it from a
        /// body reading "Error".
        /// </summary>
        public static async Task<string> Send(string requestUri)
        {
            // A timeout or network failure throws here instead of returning "Error".
            var result = await clientHttp.GetAsync(requestUri);
            string response = result.Content.ReadAsStringAsync().Result;

            if(result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return response;
            }

            return "Error";
        }
    }
}
