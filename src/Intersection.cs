using UnityEngine;

/// <summary>
/// Intersection of two 2D lines given by point and direction; parallel directions make the
/// denominator zero.
/// </summary>
public class Intersection{
	/// <summary>
	/// Example: A=(0,0) dir (1,0), B=(2,-1) dir (0,1) gives u=2, point (2,0).
	/// </summary>
	public static Vector2 Get(Vector2 pOnLineA, Vector2 directionA, Vector2 pOnLineB, Vector2 directionB){
		return pOnLineA + directionA * GetU(pOnLineA, directionA, pOnLineB, directionB);
	}

	#region Get U
	/// <summary>
	/// u = ( P1y * d2x + d2y * P2x - P2y * d2x - d2y * P1x) / (d1x * d2y - d1y * d2x)
	/// </summary>
	/// <returns>The u.</returns>
	/// <param name="pOnLineA">P on line a.</param>
	/// <param name="directionA">Direction a.</param>
	/// <param name="pOnLineB">P on line b.</param>
	/// <param name="directionB">Direction b.</param>
	private static float GetU(Vector2 pOnLineA, Vector2 directionA, Vector2 pOnLineB, Vector2 directionB){
		return (pOnLineA.y * directionB.x + directionB.y * pOnLineB.x - pOnLineB.y * directionB.x - directionB.y * pOnLineA.x) / (directionA.x * directionB.y - directionA.y * directionB.x);
	}
	#endregion
}
