// Part of a plain stand-in for the game's servers (not a game server): the room's voice relay on UDP, the fewest rules that let the clients' voice packets flow between the players of a room.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// Packets (P2P*.cs, MicPhoneCenter.cs): protocol byte, then machine-order fields.
// 1 register: ulong id, uint room [, uint team] -> answered with 1, ulong id. 2 samples: ulong id, ... -> to the room's other players. 3 deregister: ulong id, uint room.
class RoomVoice
{
    readonly UdpClient udp;
    readonly Dictionary<ulong, (IPEndPoint ep, uint room)> registered = new Dictionary<ulong, (IPEndPoint, uint)>();

    public RoomVoice(int port)
    {
        udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        new Thread(Run) { IsBackground = true, Name = "room-voice" }.Start();
    }

    public int Port => ((IPEndPoint)udp.Client.LocalEndPoint).Port;

    public void Stop() => udp.Close();

    // Drops the registrations of an ended room.
    public void Forget(uint room)
    {
        lock (registered)
        {
            foreach (ulong id in registered.Where(kv => kv.Value.room == room).Select(kv => kv.Key).ToList())
            {
                registered.Remove(id);
            }
        }
    }

    void Run()
    {
        while (true)
        {
            IPEndPoint from = null;
            byte[] p;
            try
            {
                p = udp.Receive(ref from);
            }
            catch (SocketException)
            {
                continue;
            }
            catch (Exception e) when (e is ObjectDisposedException || e is NullReferenceException)
            {
                // Stop closed the socket; UdpClient lets go of it before it counts as disposed.
                return;
            }
            if (p.Length < 9)
            {
                continue;
            }
            ulong id = BitConverter.ToUInt64(p, 1);
            List<IPEndPoint> to = new List<IPEndPoint>();
            lock (registered)
            {
                if (p[0] == 1 && p.Length >= 13)
                {
                    registered[id] = (from, BitConverter.ToUInt32(p, 9));
                    to.Add(from);
                }
                else if (p[0] == 2 && registered.TryGetValue(id, out var me))
                {
                    to.AddRange(registered.Where(kv => kv.Key != id && kv.Value.room == me.room).Select(kv => kv.Value.ep));
                }
                else if (p[0] == 3)
                {
                    registered.Remove(id);
                }
            }
            foreach (IPEndPoint ep in to)
            {
                try
                {
                    udp.Send(p, p[0] == 1 ? 9 : p.Length, ep);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
