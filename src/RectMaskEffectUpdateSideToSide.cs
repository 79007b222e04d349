using UnityEngine;

/// <summary>
/// A sweep from one side to the other in two halves. In the first half of totalTime the vertices
/// of arrIndicesFirst move from the edge to the centre line; in the second those of
/// arrIndicesAfter move on from the centre line to the far edge. UpdateEffect sets deltaTime and
/// arrIndices for the subclass, which then places the vertices.
/// </summary>
public abstract class RectMaskEffectUpdateSideToSide : RectMaskEffectUpdate
{
    protected int[] arrIndicesFirst;
    protected int[] arrIndicesAfter;
    protected int[] arrIndices;
    protected float deltaTime;
    protected float halfTotalTime;

    public RectMaskEffectUpdateSideToSide(float startTime, float totalTime, float halfHeight, float halfWidth)
        : base(startTime, totalTime, halfHeight, halfWidth)
    {
        halfTotalTime = totalTime / 2f;
    }

    public override void UpdateEffect(Mesh mesh)
    {
        // Time since the start, held at totalTime once the sweep is over so it rests at the far
        // edge.
        deltaTime = Mathf.Clamp(Time.time - startTime, 0f, totalTime);
        arrIndices = deltaTime < halfTotalTime ? arrIndicesFirst : arrIndicesAfter;
    }
}
