// Stand-in for Unity's Camera: renders nothing; keeps its settings and its projection; main is the enabled camera tagged MainCamera.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public float aspect = 16f / 9f;
		public bool orthographic;
		bool customProjection;
		Matrix4x4 customProjectionMatrix;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (customProjection) return customProjectionMatrix;
				// This is always a perspective matrix built from fieldOfView and the fixed aspect
				// field, even when orthographic is set, unlike Unity, where aspect follows the
				// screen by default.
				Matrix4x4 m = new Matrix4x4();
				float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
				m.m00 = f / aspect;
				m.m11 = f;
				m.m22 = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
				m.m23 = -2f * farClipPlane * nearClipPlane / (farClipPlane - nearClipPlane);
				m.m32 = -1f;
				return m;
			}
			set { customProjection = true; customProjectionMatrix = value; }
		}

		public void ResetProjectionMatrix() { customProjection = false; }
		public void ResetWorldToCameraMatrix() { }
	}
}
