using UnityEngine;

/// <summary>
/// Global state shared by the game's systems.
/// </summary>
public static class CGlobleConfig
{
    public static Camera SceneCamera;
    public static Camera UICamera;
    public static Camera LightCamera;
    public static Camera LookCamera;
    public static Camera UIAddCamera;
}
