// Stand-in for the game server (login server and gateway alike): not the game's server and no game
// rules. It listens on 127.0.0.1, reads length-prefixed requests (4-byte little-endian length, then
// the message) and answers each with the replies its reply script lists for that request's
// command id; a request with no entry gets no reply. It prints each request whole: its command
// id, then its fields' bytes in hex.
//
// Reply script, one entry a line ('#' starts a comment):
//   on <request command id, hex>
//   reply <reply command id, hex> <type> <value> ...   types: u8 u16 u32 u64 i32 float str
// "str" is a u16 byte length and UTF-8 bytes. $HOST and $PORT stand for this server's own address
// and port, so a login reply can send the client here as its gateway. @N stands for the request's
// bytes at offset N (the command id is at 0), read as the field's type (a str: its u16 length and
// bytes), so a reply can name what was asked: "reply 12410306 u64 @4" answers a friend deletion
// with the friend id the request held.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class ReplyServer
{
    readonly TcpListener m_listener;
    readonly Dictionary<uint, List<string>> m_replies = new Dictionary<uint, List<string>>();
    readonly List<byte[]> m_requests = new List<byte[]>();

    public ReplyServer(int port, string script)
    {
        m_listener = new TcpListener(IPAddress.Loopback, port);
        List<string> current = null;
        foreach (string raw in script.Split('\n'))
        {
            string line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words[0] == "on")
            {
                uint id = Convert.ToUInt32(words[1], 16);
                if (!m_replies.TryGetValue(id, out current)) m_replies[id] = current = new List<string>();
            }
            else if (words[0] == "reply" && current != null) current.Add(line.Substring(5).Trim());
            else throw new FormatException("reply script: " + line);
        }
    }

    /// <summary>The port listened on, once started.</summary>
    public int Port { get; private set; }

    /// <summary>Command ids of the requests received so far, in order.</summary>
    public uint[] Requests { get { return Array.ConvertAll(RequestBodies, body => BitConverter.ToUInt32(body, 0)); } }

    /// <summary>The requests received so far, whole (command id and fields).</summary>
    public byte[][] RequestBodies { get { lock (m_requests) return m_requests.ToArray(); } }

    public void Start()
    {
        m_listener.Start();
        Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
        new Thread(() =>
        {
            try { while (true) { TcpClient client = m_listener.AcceptTcpClient(); new Thread(() => Serve(client)) { IsBackground = true }.Start(); } }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { } // stopped before the loop first listened
        }) { IsBackground = true }.Start();
    }

    public void Stop() { m_listener.Stop(); }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                while (true)
                {
                    byte[] head = ReadExactly(stream, 4);
                    byte[] msg = head == null ? null : ReadExactly(stream, BitConverter.ToInt32(head, 0));
                    if (msg == null || msg.Length < 4) return;
                    uint id = BitConverter.ToUInt32(msg, 0);
                    lock (m_requests) m_requests.Add(msg);
                    Console.WriteLine("request " + id.ToString("X8") + " " + Convert.ToHexString(msg, 4, msg.Length - 4));
                    List<string> replies;
                    if (!m_replies.TryGetValue(id, out replies)) continue;
                    foreach (string reply in replies)
                    {
                        byte[] body = Message(reply, Port, msg);
                        stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
                        stream.Write(body, 0, body.Length);
                    }
                }
            }
            catch (IOException) { }
        }
    }

    static readonly Dictionary<string, int> s_sizes = new Dictionary<string, int> { { "u8", 1 }, { "u16", 2 }, { "u32", 4 }, { "u64", 8 }, { "i32", 4 }, { "float", 4 }, { "str", 2 } };

    /// <summary>One message from a reply line: "&lt;command id, hex&gt; &lt;type&gt; &lt;value&gt; ...", $PORT being the given port and @N the request's bytes at offset N.</summary>
    public static byte[] Message(string reply, int port, byte[] request = null)
    {
        string[] words = reply.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        MemoryStream body = new MemoryStream();
        BinaryWriter w = new BinaryWriter(body);
        w.Write(Convert.ToUInt32(words[0], 16));
        for (int i = 1; i + 1 < words.Length; i += 2)
        {
            string v = words[i + 1].Replace("$HOST", "127.0.0.1").Replace("$PORT", port.ToString());
            if (v.StartsWith("@") && request != null)
            {
                int at = int.Parse(v.Substring(1));
                w.Write(request, at, s_sizes[words[i]] + (words[i] == "str" ? BitConverter.ToUInt16(request, at) : 0));
                continue;
            }
            switch (words[i])
            {
                case "u8": w.Write(byte.Parse(v)); break;
                case "u16": w.Write(ushort.Parse(v)); break;
                case "u32": w.Write(uint.Parse(v)); break;
                case "u64": w.Write(ulong.Parse(v)); break;
                case "i32": w.Write(int.Parse(v)); break;
                case "float": w.Write(float.Parse(v)); break;
                case "str": byte[] s = Encoding.UTF8.GetBytes(v == "\"\"" ? "" : v); w.Write((ushort)s.Length); w.Write(s); break;
                default: throw new FormatException("reply script: unknown type " + words[i]);
            }
        }
        return body.ToArray();
    }

    static byte[] ReadExactly(Stream stream, int len)
    {
        byte[] buf = new byte[len];
        for (int got = 0; got < len;)
        {
            int n = stream.Read(buf, got, len - got);
            if (n <= 0) return null;
            got += n;
        }
        return buf;
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 18100;
        string script = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "default.txt");
        ReplyServer server = new ReplyServer(port, File.ReadAllText(script));
        server.Start();
        Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port + " with " + script);
        Thread.Sleep(Timeout.Infinite);
    }
}
