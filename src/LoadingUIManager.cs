using UnityEngine;

/// <summary>
/// Loading screen of the boot scene, shown until UICenter has loaded the UI bundle. Whatever sits
/// on its object is the screen; Dispose hides and removes it.
/// </summary>
public class LoadingUIManager : MonoBehaviour
{
    public static LoadingUIManager instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    public void Dispose()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
