global using HttpClient = MxBikesLauncher.Components.HttpClient;
using Xunit;

// The launcher keeps its state in static members, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
