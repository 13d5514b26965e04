// Stand-in for the Discord client's IPC socket (discord-ipc-0), where DiscordRichPresence looks on
// Linux. Answers the handshake with READY and each SET_ACTIVITY with the activity it got, and
// prints that activity.
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

string dir = new[] { "XDG_RUNTIME_DIR", "TMPDIR", "TMP", "TEMP" }
    .Select(Environment.GetEnvironmentVariable).FirstOrDefault(d => !string.IsNullOrEmpty(d)) ?? "/tmp";
string path = Path.Combine(dir, "discord-ipc-0");
File.Delete(path);

using var listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
listener.Bind(new UnixDomainSocketEndPoint(path));
listener.Listen();
Console.WriteLine($"Discord stand-in listening on {path}");

while (true)
{
    var client = await listener.AcceptAsync();
    _ = Task.Run(() => Serve(new NetworkStream(client, ownsSocket: true)));
}

static async Task Serve(NetworkStream stream)
{
    try
    {
        var header = new byte[8];
        while (true)
        {
            await stream.ReadExactlyAsync(header);
            int opcode = BitConverter.ToInt32(header, 0);
            var body = new byte[BitConverter.ToInt32(header, 4)];
            await stream.ReadExactlyAsync(body);
            var message = JsonNode.Parse(body);
            string? command = message?["cmd"]?.ToString();

            switch (opcode)
            {
                case 0: // handshake
                    // The READY reply names a fixed user id "1" and the local OS account as
                    // username, whereas the Discord client sends the signed-in Discord user.
                    await Send(stream, 1, new JsonObject
                    {
                        ["cmd"] = "DISPATCH",
                        ["evt"] = "READY",
                        ["data"] = new JsonObject
                        {
                            ["v"] = 1,
                            ["config"] = new JsonObject { ["cdn_host"] = "localhost", ["api_endpoint"] = "//localhost/api", ["environment"] = "production" },
                            ["user"] = new JsonObject { ["id"] = "1", ["username"] = Environment.UserName, ["discriminator"] = "0" }
                        }
                    });
                    break;
                case 1 when command == "SET_ACTIVITY":
                    var activity = message!["args"]?["activity"]?.DeepClone();
                    Console.WriteLine($"Presence: {activity?.ToJsonString() ?? "cleared"}");
                    await Send(stream, 1, new JsonObject { ["cmd"] = "SET_ACTIVITY", ["data"] = activity, ["nonce"] = message["nonce"]?.DeepClone() });
                    break;
                case 2: // close
                    return;
                case 3: // ping
                    await Send(stream, 4, message);
                    break;
            }
        }
    }
    catch (EndOfStreamException)
    {
    }
    catch (IOException)
    {
    }
    finally
    {
        stream.Dispose();
    }
}

static async Task Send(NetworkStream stream, int opcode, JsonNode? message)
{
    var body = Encoding.UTF8.GetBytes(message?.ToJsonString() ?? "{}");
    await stream.WriteAsync(BitConverter.GetBytes(opcode).Concat(BitConverter.GetBytes(body.Length)).Concat(body).ToArray());
}
