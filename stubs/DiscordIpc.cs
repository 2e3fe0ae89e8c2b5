#:property Nullable=disable
// Stand-in for the Discord desktop client, a host program that can't run here. It listens on
// Discord's local IPC socket, prints each frame a client sends and answers it as Discord would.
// Run from the repository root: dotnet run stubs/DiscordIpc.cs
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

string path = Path.Combine(Environment.GetEnvironmentVariable("XDG_RUNTIME_DIR"), "discord-ipc-0");
File.Delete(path);
using Socket listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
listener.Bind(new UnixDomainSocketEndPoint(path));
listener.Listen();
Console.WriteLine($"Listening on {path}");

while (true)
{
    using NetworkStream stream = new NetworkStream(listener.Accept(), true);
    byte[] header = new byte[8];
    try
    {
        while (stream.ReadAtLeast(header, 8, false) == 8)
        {
            int opcode = BinaryPrimitives.ReadInt32LittleEndian(header);
            byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(4))];
            stream.ReadExactly(body);
            string json = Encoding.UTF8.GetString(body);
            Console.WriteLine($"{opcode} {json}");

            string reply = opcode switch
            {
                0 => """{"cmd":"DISPATCH","evt":"READY","data":{"v":1,"config":{},"user":{"id":"1","username":"stand-in"}}}""",
                1 => Answer(JsonNode.Parse(json)),
                3 => json,
                _ => null
            };
            if (reply == null)
            {
                break;
            }

            byte[] data = Encoding.UTF8.GetBytes(reply);
            BinaryPrimitives.WriteInt32LittleEndian(header, opcode == 3 ? 4 : 1);
            BinaryPrimitives.WriteInt32LittleEndian(header.AsSpan(4), data.Length);
            stream.Write(header);
            stream.Write(data);
        }
    }
    catch (IOException)
    {
    }
}

static string Answer(JsonNode command) => new JsonObject
{
    ["cmd"] = command["cmd"]?.DeepClone(),
    ["nonce"] = command["nonce"]?.DeepClone(),
    ["data"] = command["args"]?["activity"]?.DeepClone()
}.ToJsonString();
