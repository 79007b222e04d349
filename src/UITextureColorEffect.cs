/*
 * Mask effects that move a mesh's vertices over time, each built from a start time, a total time
 * and the rectangle's half extents. The circle variant splits totalTime into eight equal legs and,
 * on each update, moves vertices along one axis between 0 and a half extent. The three
 * side-to-side variants give their base class vertex index sets, call its update, then place the
 * selected vertices on one axis by linear interpolation of deltaTime across the full width or
 * height. Each update edits the array copied from mesh.vertices and assigns it back, because
 * changes to that copy alone do not reach the mesh.
 */
using UnityEngine;

public class RectMaskEffectUpdateCircle : RectMaskEffectUpdate
{
	private float timePerTriangle;

	public RectMaskEffectUpdateCircle(float startTime, float totalTime, float halfHeight, float halfWidth)
		: base(startTime, totalTime, halfHeight, halfWidth)
	{
		// Eight legs of one eighth of totalTime each: a totalTime of 2 s gives 0.25 s per leg.
		timePerTriangle = totalTime * 0.125f;
	}

	public override void UpdateEffect(Mesh mesh)
	{
		float elapsed = Time.time - startTime;
		Vector3[] vertices = mesh.vertices;
		// progress is the fraction done of the current segment and segment its 1-based number. At
		// 0.6 s with 0.25 s segments, segment is 3 and progress is 0.4.
		float progress = elapsed % timePerTriangle / timePerTriangle;
		int segment = (int)(elapsed / timePerTriangle) + 1;
		// The switch tests segment rather than i, so vertices 1 through segment all get the
		// current leg's formula on that leg's axis; vertex 0 is never changed.
		for (int i = 1; i <= segment; i++)
		{
			// After totalTime, segment exceeds 8, no case matches and the vertices are left
			// unchanged.
			switch (segment)
			{
			case 1:
				vertices[i].x = halfWidth * progress;
				break;
			case 2:
				vertices[i].y = halfHeight - halfHeight * progress;
				break;
			case 3:
				vertices[i].y = -halfHeight * progress;
				break;
			case 4:
				vertices[i].x = halfWidth * (1f - progress);
				break;
			case 5:
				vertices[i].x = -halfWidth * progress;
				break;
			case 6:
				vertices[i].y = -halfHeight * (1f - progress);
				break;
			case 7:
				vertices[i].y = halfHeight * progress;
				break;
			case 8:
				vertices[i].x = -halfWidth + halfWidth * progress;
				break;
			}
		}
		mesh.vertices = vertices;
	}
}
public class RectMaskEffectUpdateBToT : RectMaskEffectUpdateSideToSide
{
	public RectMaskEffectUpdateBToT(float startTime, float totalTime, float halfHeight, float halfWidth)
		: base(startTime, totalTime, halfHeight, halfWidth)
	{
		// These index sets are handed to the base class; arrIndices, read in UpdateEffect, comes
		// from the base after base.UpdateEffect has run.
		arrIndicesFirst = new int[] { 4, 5, 6 };
		arrIndicesAfter = new int[] { 0, 3, 4, 5, 6, 7 };
	}

	public override void UpdateEffect(Mesh mesh)
	{
		base.UpdateEffect(mesh);
		Vector3[] vertices = mesh.vertices;
		foreach (int index in arrIndices)
		{
			// Moves from -halfHeight at deltaTime 0, through 0 at halfTotalTime, to +halfHeight at
			// twice that. With halfTotalTime 0.5 and halfHeight 100, a deltaTime of 0.25 gives
			// -50.
			vertices[index].y = (deltaTime - halfTotalTime) / halfTotalTime * halfHeight;
		}
		mesh.vertices = vertices;
	}
}
public class RectMaskEffectUpdateLToR : RectMaskEffectUpdateSideToSide
{
	public RectMaskEffectUpdateLToR(float startTime, float totalTime, float halfHeight, float halfWidth)
		: base(startTime, totalTime, halfHeight, halfWidth)
	{
		arrIndicesFirst = new int[] { 6, 7, 8 };
		arrIndicesAfter = new int[] { 0, 1, 5, 6, 7, 8, 9 };
	}

	public override void UpdateEffect(Mesh mesh)
	{
		base.UpdateEffect(mesh);
		Vector3[] vertices = mesh.vertices;
		foreach (int index in arrIndices)
		{
			// Same ramp on x: -halfWidth at deltaTime 0, rising to +halfWidth at twice
			// halfTotalTime.
			vertices[index].x = (deltaTime - halfTotalTime) / halfTotalTime * halfWidth;
		}
		mesh.vertices = vertices;
	}
}
public class RectMaskEffectUpdateRToL : RectMaskEffectUpdateSideToSide
{
	public RectMaskEffectUpdateRToL(float startTime, float totalTime, float halfHeight, float halfWidth)
		: base(startTime, totalTime, halfHeight, halfWidth)
	{
		arrIndicesFirst = new int[] { 2, 3, 4 };
		arrIndicesAfter = new int[] { 0, 1, 2, 3, 4, 5, 9 };
	}

	public override void UpdateEffect(Mesh mesh)
	{
		base.UpdateEffect(mesh);
		Vector3[] vertices = mesh.vertices;
		foreach (int index in arrIndices)
		{
			// The mirror of LToR: +halfWidth at deltaTime 0, 0 at halfTotalTime, and -halfWidth at
			// twice halfTotalTime.
			vertices[index].x = (halfTotalTime - deltaTime) / halfTotalTime * halfWidth;
		}
		mesh.vertices = vertices;
	}
}
