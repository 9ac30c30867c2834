/*
 * Static quaternion and vector extension helpers that share no state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.TelriVio.Jiggle {
	public static class Extensions {
	
		/// <summary>
		/// Unity applies the right operand first, so source rotates before quaternion.
		/// </summary>
		public static Quaternion Append(this Quaternion source, Quaternion quaternion)
		{
			return quaternion * source;
		}
		
		/// <summary>
		/// Gives r such that source * r equals target.
		/// </summary>
		public static Quaternion FromToRotation(this Quaternion source, Quaternion target)
		{
			return Quaternion.Inverse(source) * target;
		}
		
		/// <summary>
		/// Slerps from identity: 0.5 halves the rotation and 2 doubles it.
		/// </summary>
		public static Quaternion Scale(this Quaternion source, float scale)
		{
			return Quaternion.SlerpUnclamped(Quaternion.identity, source, scale);
		}
		
		public static Quaternion Inverse(this Quaternion source)
		{
			return Quaternion.Inverse(source);
		}
		
		public static List<Vector3> GetOrthogonalVectors(this Vector3 source, int numVectors)
		{
			Vector3 tangent;
			if (Mathf.Abs(source.normalized.y) != 1) 
			{
				// When source lies along the y axis this cross product would be zero, hence the
				// right-axis branch.
				tangent = Vector3.Cross(source, Vector3.up);
			}
			else
			{
				tangent = Vector3.Cross(source, Vector3.right);
			}
			
			// For 4 vectors the step is 90 degrees, giving 0, 90, 180 and 270; for 0 vectors the
			// loop never runs and the list is empty.
			float curAngle = 360f / numVectors;
			
			List<Vector3> returnVectors = new List<Vector3>();
			for (int i = 0; i < numVectors; ++i)
			{
				returnVectors.Add(Quaternion.AngleAxis(curAngle * i, source) * tangent);
			}
			
			return returnVectors;
		}
		
		public static bool HasLength(this Vector3 source)
		{
			return ((source.x != 0) || (source.y != 0) || (source.z != 0));
		}
		
		public static float Clamp01(this float source)
		{
			return Mathf.Max(Mathf.Min(source, 1.0f), 0.0f);
		}
	}
}
