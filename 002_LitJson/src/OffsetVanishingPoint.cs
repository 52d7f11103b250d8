/*
 * Shifts a camera's vanishing point by replacing its projection matrix with an off-center
 * perspective frustum of the same size, moved by a given offset on the near plane.
 */
using UnityEngine;


public class OffsetVanishingPoint : UnityEngine.Object
{

	public static void SetVanishingPoint(Camera cam, Vector2 perspectiveOffset)
	{
		// Get the view size of your camera on the near clip plane
		Matrix4x4 matrix = cam.projectionMatrix;
		float nearClipPlane = cam.nearClipPlane;
		
		// Since m00 = 2n/(right-left), the width is recovered as 2n/m00; with near 1 and m00 1 the
		// width is 2, and an offset x of 0.5 gives left -1.5 and right 0.5.
		float viewWidth = 2 * nearClipPlane / matrix.m00;
		float viewHeight = 2 * nearClipPlane / matrix.m11;
		// Get left and bottom border of the projection plane
		float left = -viewWidth / 2 - perspectiveOffset.x;
		float right = left + viewWidth;
		float bottom = -viewHeight / 2 - perspectiveOffset.y;
		float top = bottom + viewHeight;
		
		// Set projection matrix.
		cam.projectionMatrix = PerspectiveOffCenter(left, right, bottom, top, nearClipPlane, cam.farClipPlane);
	}

	/// <summary>
	/// Builds the standard OpenGL-style perspective frustum matrix from the six clip-plane values.
	/// </summary>
	public static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far) 
	{
	  float x = (2.0f * near) / (right - left);
	  float y = (2.0f * near) / (top - bottom);
	  float a = (right + left) / (right - left);
	  float b = (top + bottom) / (top - bottom);
	  float c = -(far + near) / (far - near);
	  float d = -(2.0F * far * near) / (far - near);
	  float e = -1.0f;
	
	  Matrix4x4 m = Matrix4x4.zero;
		m[0, 0] = x; m[0, 1] = 0; m[0, 2] = a; m[0, 3] = 0;
		m[1, 0] = 0; m[1, 1] = y; m[1, 2] = b; m[1, 3] = 0; 
		m[2, 0] = 0; m[2, 1] = 0; m[2, 2] = c; m[2, 3] = d; 
		m[3, 0] = 0; m[3, 1] = 0; m[3, 2] = e; m[3, 3] = 0;
		return m;
	}
}
