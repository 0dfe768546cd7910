/*
 * Holds a UITexture reference set in the inspector; its Awake does nothing.
 */
using UnityEngine;

public class UITextureCircle : MonoBehaviour {

    public UITexture selftexture;

    public void Awake() {
    }



}
