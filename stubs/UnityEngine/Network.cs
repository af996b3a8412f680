// Stand-in for Unity's legacy networking (Network, NetworkView, RPC) over TCP. The server listens
// on the port, clients dial the address; RPCs name a NetworkView by its GameObject's name and run
// the [RPC] methods of that name there and on the peers; buffered calls reach later joiners.
// Network.Instantiate makes the object on every peer too; its owner sends its position, heading and
// name each frame, which the others' copies take.
// Everything received runs on the main thread, at the start of a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
    public enum RPCMode { Server, Others, All, OthersBuffered, AllBuffered }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }

    public struct NetworkPlayer
    {
        internal readonly int id;
        internal NetworkPlayer(int id) { this.id = id; }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.id == b.id; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.id != b.id; }
        public override bool Equals(object o) { return o is NetworkPlayer && ((NetworkPlayer)o).id == id; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return id.ToString(); }
    }

    public class NetworkView : Behaviour
    {
        /// <summary>Set on the copies that Network.Instantiate makes for another peer's object.</summary>
        internal bool remote;
        /// <summary>
        /// Every object that Network.Instantiate did not copy from another peer counts as mine,
        /// scene objects included on each peer; in Unity a scene NetworkView belongs to the server,
        /// so isMine is false for it on clients.
        /// </summary>
        public bool isMine { get { return !remote; } }
        /// <summary>
        /// The view is addressed by its GameObject's name, so on each peer the RPC reaches whatever
        /// object GameObject.Find returns for that name; Unity addresses a NetworkView by its view
        /// ID.
        /// </summary>
        public void RPC(string name, RPCMode mode, params object[] args) { Network.Send(gameObject.name, name, mode, null, args); }
        public void RPC(string name, NetworkPlayer target, params object[] args) { Network.Send(gameObject.name, name, RPCMode.Server, target, args); }
    }

    public static class Network
    {
        sealed class Peer { public int id; public TcpClient socket; public StreamWriter writer; public int ping; }
        sealed class Buffered { public int sender; public string line; }

        static readonly ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action>();
        static readonly List<Peer> peers = new List<Peer>();
        static readonly List<Buffered> buffer = new List<Buffered>();
        // Network.Instantiate's objects by id ("<owner>.<n>"): this peer's own, and its copies of the others'.
        static readonly Dictionary<string, GameObject> mine = new Dictionary<string, GameObject>(), copies = new Dictionary<string, GameObject>();
        static int instantiated;
        static TcpListener listener;
        static Peer server;
        static int nextId, maxConnections;

        static Network() { Engine.BeforeFrame += Pump; }

        public static NetworkPeerType peerType { get; private set; }
        public static NetworkPlayer player { get; private set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }

        public static NetworkPlayer[] connections
        {
            get
            {
                List<NetworkPlayer> all = new List<NetworkPlayer>();
                lock (peers) foreach (Peer p in peers) all.Add(new NetworkPlayer(p.id));
                if (server != null) all.Add(new NetworkPlayer(0));
                return all.ToArray();
            }
        }

        static void Pump()
        {
            Action a;
            while (inbox.TryDequeue(out a)) a();
            foreach (KeyValuePair<string, GameObject> m in new List<KeyValuePair<string, GameObject>>(mine))
                if (m.Value == null) mine.Remove(m.Key);
                else Deliver(State("SYNC", RPCMode.Others, "-", m.Key, m.Value), RPCMode.Others, null);
        }

        static void Post(Action a) { inbox.Enqueue(a); }

        /// <summary>
        /// useNat is ignored, and a port that cannot be opened throws from listener.Start; Unity's
        /// InitializeServer returns a NetworkConnectionError and can use NAT punchthrough.
        /// </summary>
        public static void InitializeServer(int connections, int listenPort, bool useNat)
        {
            listener = new TcpListener(IPAddress.Any, listenPort);
            listener.Start();
            maxConnections = connections;
            nextId = 1;
            player = new NetworkPlayer(0);
            peerType = NetworkPeerType.Server;
            TcpListener mine = listener;
            new Thread(() => Accept(mine)) { IsBackground = true }.Start();
            Post(() => Engine.Broadcast("OnServerInitialized", null));
        }

        static void Accept(TcpListener l)
        {
            while (true)
            {
                TcpClient socket;
                try { socket = l.AcceptTcpClient(); } catch { return; }
                Peer p = new Peer { socket = socket, writer = Writer(socket) };
                lock (peers)
                {
                    if (peers.Count >= maxConnections) { socket.Close(); continue; }
                    p.id = nextId++;
                    peers.Add(p);
                }
                Write(p, "WELCOME " + p.id);
                Post(() =>
                {
                    lock (buffer) foreach (Buffered b in buffer) if (b.sender != p.id) Write(p, b.line);
                    Engine.Broadcast("OnPlayerConnected", new object[] { new NetworkPlayer(p.id) });
                });
                new Thread(() => Read(p, new StreamReader(socket.GetStream(), Encoding.UTF8))) { IsBackground = true }.Start();
            }
        }

        public static NetworkConnectionError Connect(string host, int remotePort)
        {
            peerType = NetworkPeerType.Connecting;
            new Thread(() =>
            {
                DateTime start = DateTime.UtcNow;
                try
                {
                    TcpClient socket = new TcpClient();
                    socket.Connect(host, remotePort);
                    Peer p = new Peer { id = 0, socket = socket, writer = Writer(socket) };
                    StreamReader reader = new StreamReader(socket.GetStream(), Encoding.UTF8);
                    string welcome = reader.ReadLine();
                    p.ping = (int)(DateTime.UtcNow - start).TotalMilliseconds;
                    int id = int.Parse(welcome.Split(' ')[1]);
                    Post(() =>
                    {
                        server = p; player = new NetworkPlayer(id); peerType = NetworkPeerType.Client;
                        Engine.Broadcast("OnConnectedToServer", null);
                    });
                    Read(p, reader);
                }
                catch (Exception e)
                {
                    Post(() =>
                    {
                        if (server != null) return;
                        peerType = NetworkPeerType.Disconnected;
                        Debug.Log("Failed to connect: " + e.Message);
                        Engine.Broadcast("OnFailedToConnect", new object[] { NetworkConnectionError.ConnectionFailed });
                    });
                }
            }) { IsBackground = true }.Start();
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            NetworkPeerType was = peerType;
            if (listener != null) { listener.Stop(); listener = null; }
            lock (peers) { foreach (Peer p in peers) p.socket.Close(); peers.Clear(); }
            if (server != null) { server.socket.Close(); server = null; }
            lock (buffer) buffer.Clear();
            peerType = NetworkPeerType.Disconnected;
            player = new NetworkPlayer(0);
            if (was != NetworkPeerType.Disconnected) Post(() => Engine.Broadcast("OnDisconnectedFromServer", new object[] { NetworkDisconnection.Disconnected }));
        }

        public static int GetAveragePing(NetworkPlayer target)
        {
            // The target is ignored: a client gets the time its connect and welcome line took,
            // measured once, and the server gets 0; Unity averages the ping to the given player
            // over time.
            if (server != null) return server.ping;
            return 0;
        }

        public static void RemoveRPCs(NetworkPlayer sender) { lock (buffer) buffer.RemoveAll(b => b.sender == sender.id); }
        public static void DestroyPlayerObjects(NetworkPlayer owner)
        {
            // Destroys only this peer's copies of that owner's objects; Unity's call destroys the
            // player's objects on every peer.
            foreach (KeyValuePair<string, GameObject> c in copies) if (c.Key.StartsWith(owner.id + ".")) Object.Destroy(c.Value);
        }

        /// <summary>
        /// The group is ignored, so every peer receives the object.
        /// </summary>
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
            string id = player.id + "." + instantiated++;
            mine[id] = go;
            Deliver(State("INST", RPCMode.OthersBuffered, Enc(prefab.name), id, go), RPCMode.OthersBuffered, null);
            return go;
        }

        // Line: INST|SYNC <sender> <mode> - <prefab or -> <id> <name> <x> <y> <z> <heading>
        static string State(string kind, RPCMode mode, string prefab, string id, GameObject go)
        {
            Vector3 p = go.transform.position;
            return string.Join(" ", kind, player.id, mode, "-", prefab, id, Enc(go.name), F(p.x), F(p.y), F(p.z), F(go.transform.eulerAngles.y));
        }

        static string F(float f) { return f.ToString("R", CultureInfo.InvariantCulture); }
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Makes the copy of another peer's object on INST, then keeps it at the owner's state.</summary>
        static void Place(string[] f)
        {
            GameObject go;
            if (!copies.TryGetValue(f[5], out go) || go == null)
            {
                // The copy is cloned from a scene object found by the prefab's name rather than
                // from the prefab, so a peer without such an object drops the INST and every later
                // SYNC for that id; Unity instantiates the prefab itself.
                GameObject prefab = f[0] == "INST" ? GameObject.Find(Dec(f[4])) : null;
                if (prefab == null) return;
                go = (GameObject)Object.Instantiate(prefab);
                go.networkView.remote = true;
                copies[f[5]] = go;
            }
            go.name = Dec(f[6]);
            go.transform.position = new Vector3(F(f[7]), F(f[8]), F(f[9]));
            // Only the heading about y arrives, so pitch, roll and scale of the owner's object are
            // lost; a Unity NetworkView observing a Transform sends its full rotation and scale.
            go.transform.rotation = Quaternion.Euler(0, F(f[10]), 0);
        }

        static StreamWriter Writer(TcpClient socket) { return new StreamWriter(socket.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" }; }

        static void Write(Peer p, string line)
        {
            try { lock (p) p.writer.WriteLine(line); } catch (Exception) { }
        }

        static void Read(Peer p, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string received = line;
                    Post(() => Receive(p, received));
                }
            }
            catch (Exception) { }
            Post(() => Lost(p));
        }

        static void Lost(Peer p)
        {
            if (p == server)
            {
                server = null;
                peerType = NetworkPeerType.Disconnected;
                Engine.Broadcast("OnDisconnectedFromServer", new object[] { NetworkDisconnection.LostConnection });
                return;
            }
            bool known;
            lock (peers) known = peers.Remove(p);
            if (known) Engine.Broadcast("OnPlayerDisconnected", new object[] { new NetworkPlayer(p.id) });
        }

        // Line: RPC <sender> <mode> <target or -> <view> <method> <args...>
        internal static void Send(string view, string method, RPCMode mode, NetworkPlayer? target, object[] args)
        {
            List<string> parts = new List<string> { "RPC", player.id.ToString(), mode.ToString(), target.HasValue ? target.Value.id.ToString() : "-", Enc(view), Enc(method) };
            foreach (object a in args ?? new object[0]) parts.Add(EncArg(a));
            Deliver(string.Join(" ", parts), mode, target);
        }

        static void Deliver(string line, RPCMode mode, NetworkPlayer? target)
        {
            if (target.HasValue)
            {
                if (target.Value.id == player.id) Run(line);
                else if (isServer) ToPeer(target.Value.id, line);
                else if (server != null) Write(server, line);
                return;
            }
            bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && isServer);
            if (local) Run(line);
            if (isServer)
            {
                if (mode != RPCMode.Server) lock (peers) foreach (Peer p in peers) Write(p, line);
                if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) lock (buffer) buffer.Add(new Buffered { sender = player.id, line = line });
            }
            else if (server != null) Write(server, line);
        }

        static void ToPeer(int id, string line)
        {
            lock (peers) foreach (Peer p in peers) if (p.id == id) Write(p, line);
        }

        static void Receive(Peer from, string line)
        {
            string[] f = line.Split(' ');
            if (!isServer) { Run(line); return; }
            RPCMode mode = (RPCMode)Enum.Parse(typeof(RPCMode), f[2]);
            if (f[3] != "-")
            {
                int target = int.Parse(f[3]);
                if (target == 0) Run(line); else ToPeer(target, line);
                return;
            }
            Run(line);
            if (mode != RPCMode.Server)
                lock (peers) foreach (Peer p in peers) if (p != from) Write(p, line);
            if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) lock (buffer) buffer.Add(new Buffered { sender = from.id, line = line });
        }

        static void Run(string line)
        {
            string[] f = line.Split(' ');
            if (f[0] != "RPC") { Place(f); return; }
            string view = Dec(f[4]), method = Dec(f[5]);
            object[] args = new object[f.Length - 6];
            for (int i = 6; i < f.Length; i++) args[i - 6] = DecArg(f[i]);
            GameObject go = GameObject.Find(view);
            if (go == null) { Debug.Log("RPC " + method + ": no view " + view); return; }
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                System.Reflection.MethodInfo m = Engine.FindMethod(b.GetType(), method);
                if (m != null && m.IsDefined(typeof(RPC), false)) Engine.Invoke(b, method, args.Length == 0 ? null : args);
            }
        }

        static string Enc(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? string.Empty)); }
        static string Dec(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

        static string EncArg(object a)
        {
            if (a is NetworkPlayer) return "p:" + ((NetworkPlayer)a).id;
            if (a is int) return "i:" + a;
            if (a is float) return "f:" + ((float)a).ToString(CultureInfo.InvariantCulture);
            if (a is bool) return "b:" + a;
            return "s:" + Enc(Convert.ToString(a, CultureInfo.InvariantCulture));
        }

        static object DecArg(string s)
        {
            string v = s.Substring(2);
            switch (s[0])
            {
                case 'p': return new NetworkPlayer(int.Parse(v));
                case 'i': return int.Parse(v);
                case 'f': return float.Parse(v, CultureInfo.InvariantCulture);
                case 'b': return bool.Parse(v);
                default: return Dec(v);
            }
        }
    }

    public enum NetworkConnectionError { NoError, ConnectionFailed }
    public enum NetworkDisconnection { LostConnection, Disconnected }
}
