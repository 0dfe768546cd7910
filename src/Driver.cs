using UnityEngine;

/// <summary>
/// Boot object of the scene. It wakes before GameData and runs coroutines that belong to no panel
/// (the version check). VERSION goes out with every login; SERVER_URL is only the default login
/// server, and ServerConfig's "login" entry is what points the client at a server.
/// </summary>
public class Driver : MonoBehaviour
{
    /// <summary>
    /// "major.minor.patch": 2.7.1 is the highest version the code checks for (voice 2.5.0, picture
    /// shares 2.5.1, the share-coin card 2.7.1).
    /// </summary>
    public const string VERSION = "2.7.1";
    public const string SERVER_URL = "http://127.0.0.1:8700";

    public static Driver Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }
}
