/// <summary>
/// The colour channels of a car's paint, by car id: five colours for the showroom's high model
/// and for the race's low model, read from the static database.
/// </summary>
public static class CarColorSettingManager
{
    public static SysCarHighModelColorSettings InitCarHighModelColorSetting(int carId)
    {
        return LocalDataService.GetSysCarHighModelColorSettingsById(carId);
    }

    public static SysCarLowModelColorSettings InitCarLowModelColorSetting(int carId)
    {
        return LocalDataService.GetSysCarLowModelColorSettingsById(carId);
    }
}
