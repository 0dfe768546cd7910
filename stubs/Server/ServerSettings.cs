// Part of a plain stand-in for the game's servers: its settings (127.0.0.1 ports, room length, team opening, served version).
using System;
using System.Globalization;

public class ServerSettings
{
    // 0 = pick a free port.
    public int HttpPort = 8700, RoomPort = 8701, TeamPort = 8702, VoicePort = 8703;
    public int RoomSeconds = 300;
    // Seconds after the server starts until team play opens (c=42).
    public int TeamOpenSeconds = 0;
    // The text served at /version (GameConfig's APPLICATION_DOWNLOAD_VERSION points there).
    public string Version = "2.5.0";
    // Where LevelConfig.xml and ShopConfig.xml are read (levels, prices); null = assets/common/config found upward from the current folder.
    public string ConfigDir;
    // Location given to new accounts: country << 16 | city.
    public uint Location = 1u << 16 | 1;

    // --http N --room N --team N --voice N --room-seconds N --team-open N --version x.y.z --config DIR --location country,city
    public static ServerSettings Parse(string[] args)
    {
        ServerSettings s = new ServerSettings();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string v = args[i + 1];
            int n() => int.Parse(v, CultureInfo.InvariantCulture);
            switch (args[i])
            {
                case "--http": s.HttpPort = n(); break;
                case "--room": s.RoomPort = n(); break;
                case "--team": s.TeamPort = n(); break;
                case "--voice": s.VoicePort = n(); break;
                case "--room-seconds": s.RoomSeconds = n(); break;
                case "--team-open": s.TeamOpenSeconds = n(); break;
                case "--version": s.Version = v; break;
                case "--config": s.ConfigDir = v; break;
                case "--location":
                    string[] p = v.Split(',');
                    s.Location = uint.Parse(p[0]) << 16 | uint.Parse(p[1]);
                    break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        return s;
    }
}
