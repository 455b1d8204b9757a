// Stand-in for the Unity engine: camera, 2D bodies and joints, particles, animation, audio, assets and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera over a screen of pixelWidth by pixelHeight.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>
		/// A fixed 800 by 480 screen, where Unity reports the real one.
		/// </summary>
		public int pixelWidth = 800, pixelHeight = 480;

		/// <summary>
		/// Ignores whether the Camera is enabled; Unity's Camera.main returns only an enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		float Height => 2f * orthographicSize;
		float Width => Height * pixelWidth / pixelHeight;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var c = transform.position;
			return new((p.x - c.x) / Width + 0.5f, (p.y - c.y) / Height + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var c = transform.position;
			return new(c.x + (v.x - 0.5f) * Width, c.y + (v.y - 0.5f) * Height, c.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) =>
			ViewportToWorldPoint(new(s.x / pixelWidth, s.y / pixelHeight, s.z));
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f, angularDrag = 0.05f;
		public bool isKinematic;
		internal Vector2 pending;

		/// <summary>A force for the next physics step.</summary>
		public void AddForce(Vector2 force) => pending += force;
	}

	public class ConstantForce2D : Behaviour
	{
		public Vector2 force, relativeForce;
		public float torque;
	}

	public struct JointMotor2D
	{
		public float motorSpeed, maxMotorTorque;
	}

	public class HingeJoint2D : Behaviour
	{
		public JointMotor2D motor;
	}

	public class PhysicsMaterial2D : Object
	{
		public float bounciness;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
		public float emissionRate, gravityModifier;
	}

	public class Animator : Behaviour
	{
		internal Dictionary<string, bool> bools = new();
		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Renderer : Component { }

	public class Sprite : Object { }

	public class Font : Object { }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
