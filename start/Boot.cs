using UnityEngine;

/// <summary>
/// The host's part of the scene: the objects the Unity scene would hold. Everything else the game
/// adds from code once GameData wakes.
/// </summary>
public static class Boot
{
    public static void Scene()
    {
        GameObject driver = new GameObject("Driver");
        driver.AddComponent<Driver>();
        new GameObject("Loading").AddComponent<LoadingUIManager>();

        GameObject uiRoot = new GameObject("UI Root");
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = uiRoot.transform;
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();

        new GameObject("BallRoot");
        new GameObject("Back").AddComponent<MeshRenderer>().material = new Material();

        GameObject main = new GameObject("Main Camera");
        main.AddComponent<Camera>();
        main.AddComponent<GameData>();
    }
}
