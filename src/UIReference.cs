using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ordered references that a prefab fills in; the panels bind their widgets by index.
/// </summary>
public class UIReference : MonoBehaviour
{
    public List<GameObject> ObjectList = new List<GameObject>();
}
