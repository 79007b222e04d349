using UnityEngine;

/// <summary>
/// Applies the map's sys_rendersettings row: fog, ambient light and the main camera's far clip
/// and starting place.
/// </summary>
public static class RenderSettingManager
{
    /// <summary>
    /// Colours are "r,g,b,a" in 0-255 and the camera's position and rotation "x,y,z". A fog
    /// density of 0 turns the fog off.
    /// </summary>
    public static void InitRenderSetting(int mapStId)
    {
        SysRenderSettings settings = LocalDataService.GetSysRenderSettingsById(mapStId);
        float[] fogColor = Tools.ParseStringToColorRGBA(settings.fogColor);
        float[] ambientLight = Tools.ParseStringToColorRGBA(settings.ambientLight);
        RenderSettings.fog = settings.fogDensity > 0;
        RenderSettings.fogColor = new Color(fogColor[0], fogColor[1], fogColor[2], fogColor[3]);
        RenderSettings.fogDensity = settings.fogDensity;
        RenderSettings.ambientLight = new Color(ambientLight[0], ambientLight[1], ambientLight[2], ambientLight[3]);

        Camera camera = Camera.main;
        float[] position = Tools.ParseStringToVector3(settings.cameraPos);
        float[] rotation = Tools.ParseStringToVector3(settings.cameraRot);
        camera.farClipPlane = settings.cameraFarClip;
        camera.transform.localPosition = new Vector3(position[0], position[1], position[2]);
        camera.transform.localEulerAngles = new Vector3(rotation[0], rotation[1], rotation[2]);
    }
}
