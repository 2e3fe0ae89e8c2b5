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
Socket listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
listener.Bind(new UnixDomainSocketEndPoint(path));
listener.Listen();
Console.WriteLine($"Listening on {path}");

while (true)
{
    using NetworkStream stream = new NetworkStream(listener.Accept(), true);
    BinaryReader reader = new BinaryReader(stream);
    try
    {
        while (true)
        {
            int opcode = reader.ReadInt32();
            string json = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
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

            // One write, as the client reads a frame whole.
            byte[] frame = new byte[8 + Encoding.UTF8.GetByteCount(reply)];
            BinaryPrimitives.WriteInt32LittleEndian(frame, opcode == 3 ? 4 : 1);
            BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), frame.Length - 8);
            Encoding.UTF8.GetBytes(reply, frame.AsSpan(8));
            stream.Write(frame);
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
