using System;
using UnityEngine;

/// <summary>
/// Sets up the race's car light from the map's sys_carlightsettings row.
/// </summary>
public static class CarLightSettingManager
{
    /// <summary>
    /// type is a LightType name, color "r,g,b,a" in 0-255, mask the culling mask as a number (-1
    /// lights every layer), position and rotation "x,y,z" local to the light's parent.
    /// </summary>
    public static void InitCarLightSetting(int mapStId, Light light)
    {
        SysCarLightSettings settings = LocalDataService.GetSysCarLightSettingsById(mapStId);
        light.type = (LightType)Enum.Parse(typeof(LightType), settings.type, true);
        light.intensity = settings.intensity;
        light.range = settings.range;
        float[] color = Tools.ParseStringToColorRGBA(settings.color);
        light.color = new Color(color[0], color[1], color[2], color[3]);
        light.cullingMask = int.Parse(settings.mask);
        float[] position = Tools.ParseStringToVector3(settings.position);
        float[] rotation = Tools.ParseStringToVector3(settings.rotation);
        light.transform.localPosition = new Vector3(position[0], position[1], position[2]);
        light.transform.localEulerAngles = new Vector3(rotation[0], rotation[1], rotation[2]);
    }
}
