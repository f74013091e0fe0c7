using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Serializable so arena entries can be edited as plain data.
/// </summary>
[Serializable]
public class Arena
{
    public string Name; // The name of the arena
    public string Scene; // The scene name of the battle scene
    public Color CameraVignetteColor; // The color of the vignette filter in the camera
    public List<GameObject> Companions;
    /// <summary>
    /// Companions and EnemyCompanions hold prefabs, not scene instances.
    /// </summary>
    public List<GameObject> EnemyCompanions; // Bot companion prefab
}
