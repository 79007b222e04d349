using UnityEngine;

/// <summary>
/// Moves vertices clockwise around the rectangle in eight half-edge segments, starting at top
/// centre.
/// </summary>
public class RectMaskEffectUpdateCircle : RectMaskEffectUpdate
{
	private float timePerTriangle;

	public RectMaskEffectUpdateCircle(float startTime, float totalTime, float halfHeight, float halfWidth)
		: base(startTime, totalTime, halfHeight, halfWidth)
	{
		// Eight segments share totalTime, so a totalTime of 2 gives 0.25 s each.
		timePerTriangle = totalTime * 0.125f;
	}

	public override void UpdateEffect(Mesh mesh)
	{
		float num = Time.time - startTime;
		Vector3[] vertices = mesh.vertices;
		// num2 is progress within the current segment and num3 the 1-based segment number. At 0.6
		// s with 0.25 s segments, num3 is 3 and num2 is 0.4.
		float num2 = num % timePerTriangle / timePerTriangle;
		int num3 = (int)(num / timePerTriangle) + 1;
		for (int i = 1; i <= num3; i++)
		{
			// After totalTime, num3 exceeds 8, no case matches and the vertices are left
			// unchanged.
			switch (num3)
			{
			case 1:
				vertices[i].x = halfWidth * num2;
				break;
			case 2:
				vertices[i].y = halfHeight - halfHeight * num2;
				break;
			case 3:
				vertices[i].y = (0f - halfHeight) * num2;
				break;
			case 4:
				vertices[i].x = halfWidth * (1f - num2);
				break;
			case 5:
				vertices[i].x = (0f - halfWidth) * num2;
				break;
			case 6:
				vertices[i].y = (0f - halfHeight) * (1f - num2);
				break;
			case 7:
				vertices[i].y = halfHeight * num2;
				break;
			case 8:
				vertices[i].x = (0f - halfWidth) + halfWidth * num2;
				break;
			}
		}
		// Mesh.vertices returns a copy, so the edited array must be assigned back.
		mesh.vertices = vertices;
	}
}
public class RectMaskEffectUpdateBToT : RectMaskEffectUpdateSideToSide
{
	public RectMaskEffectUpdateBToT(float startTime, float totalTime, float halfHeight, float halfWidth)
		: base(startTime, totalTime, halfHeight, halfWidth)
	{
		arrIndicesFirst = new int[3] { 4, 5, 6 };
		arrIndicesAfter = new int[6] { 0, 3, 4, 5, 6, 7 };
	}

	public override void UpdateEffect(Mesh mesh)
	{
		base.UpdateEffect(mesh);
		Vector3[] vertices = mesh.vertices;
		foreach (int num in arrIndices)
		{
			// y runs from -halfHeight at deltaTime 0, through 0 at halfTotalTime, to +halfHeight
			// at twice that. With halfHeight 50, halfTotalTime 1 and deltaTime 1.5, y is 25.
			vertices[num].y = (deltaTime - halfTotalTime) / halfTotalTime * halfHeight;
		}
		mesh.vertices = vertices;
	}
}
public class RectMaskEffectUpdateLToR : RectMaskEffectUpdateSideToSide
{
	public RectMaskEffectUpdateLToR(float startTime, float totalTime, float halfHeight, float halfWidth)
		: base(startTime, totalTime, halfHeight, halfWidth)
	{
		arrIndicesFirst = new int[3] { 6, 7, 8 };
		arrIndicesAfter = new int[7] { 0, 1, 5, 6, 7, 8, 9 };
	}

	public override void UpdateEffect(Mesh mesh)
	{
		base.UpdateEffect(mesh);
		Vector3[] vertices = mesh.vertices;
		foreach (int num in arrIndices)
		{
			// x runs from -halfWidth to +halfWidth on the same timeline.
			vertices[num].x = (deltaTime - halfTotalTime) / halfTotalTime * halfWidth;
		}
		mesh.vertices = vertices;
	}
}
public class RectMaskEffectUpdateRToL : RectMaskEffectUpdateSideToSide
{
	public RectMaskEffectUpdateRToL(float startTime, float totalTime, float halfHeight, float halfWidth)
		: base(startTime, totalTime, halfHeight, halfWidth)
	{
		arrIndicesFirst = new int[3] { 2, 3, 4 };
		arrIndicesAfter = new int[7] { 0, 1, 2, 3, 4, 5, 9 };
	}

	public override void UpdateEffect(Mesh mesh)
	{
		base.UpdateEffect(mesh);
		Vector3[] vertices = mesh.vertices;
		foreach (int num in arrIndices)
		{
			// Mirrors left-to-right: x runs from +halfWidth down to -halfWidth.
			vertices[num].x = (halfTotalTime - deltaTime) / halfTotalTime * halfWidth;
		}
		mesh.vertices = vertices;
	}
}
