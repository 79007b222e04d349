using UnityEngine;

/// <summary>
/// Conversions and curves of the car's driving model.
/// </summary>
public static class CarTools
{
    /// <summary>
    /// A Euler angle (0..360) as a signed angle (-180..180], so a lean of 350 reads as -10.
    /// </summary>
    public static float ConvertAngle(float angle)
    {
        return angle > 180f ? angle - 360f : angle;
    }

    /// <summary>
    /// 1 m/s is about 2.237 mph.
    /// </summary>
    public static float ConvertMetersPerSecondToMilesPerHour(float metersPerSecond)
    {
        return metersPerSecond * 2.237f;
    }

    /// <summary>
    /// How fast engine power builds, against the power already reached (normalised 0..2). It falls
    /// tenfold per unit: 10 at rest, 1 at half power and 0.1 at full, so the engine picks up fast
    /// and levels off near the gear's top force.
    /// </summary>
    public static float EvaluateNormPower(float normPower)
    {
        return 10f * Mathf.Pow(0.1f, Mathf.Clamp(normPower, 0f, 2f));
    }

    /// <summary>
    /// The turn limit narrows with speed: maximumTurn at rest, minimumTurn at topSpeed and above,
    /// straight in between. With 10 and 30, half the top speed gives 20.
    /// </summary>
    public static float EvaluateSpeedToTurn(float speed, float topSpeed, int minimumTurn, int maximumTurn)
    {
        float speedFactor = Mathf.Clamp(speed / topSpeed, 0f, 1f);
        return Mathf.Lerp(maximumTurn, minimumTurn, speedFactor);
    }
}
