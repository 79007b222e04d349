using UnityEngine;

/// <summary>
/// A mask effect that reshapes a rectangle's mesh over totalTime from startTime (game time).
/// halfHeight and halfWidth are the rectangle's half sizes around its centre.
/// </summary>
public abstract class RectMaskEffectUpdate
{
    protected float startTime;
    protected float totalTime;
    protected float halfHeight;
    protected float halfWidth;

    public RectMaskEffectUpdate(float startTime, float totalTime, float halfHeight, float halfWidth)
    {
        this.startTime = startTime;
        this.totalTime = totalTime;
        this.halfHeight = halfHeight;
        this.halfWidth = halfWidth;
    }

    /// <summary>
    /// Called each frame with the mesh to reshape.
    /// </summary>
    public abstract void UpdateEffect(Mesh mesh);
}
