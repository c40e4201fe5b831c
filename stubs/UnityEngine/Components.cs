// A plain stand-in for the Unity engine: the physics, camera, sound and particle components the
// scripts read and set. Nothing moves by itself: a host sets velocities and collisions.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// This does nothing here, unlike Unity, which applies the force to the body at that point;
		/// velocity changes only when something sets it.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
		}
	}

	public class Collider : Component
	{
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float steerAngle;
		public float suspensionDistance;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
	}

	/// <summary>Set by the host, as the engine's physics would.</summary>
	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	public class Camera : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public float volume = 1;
		public bool playOnAwake;

		/// <summary>
		/// This only sets isPlaying, which then stays true. Unity plays the clip and clears
		/// isPlaying when the clip ends.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	public class GUIText : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		long value { get; }
		int rank { get; }
		string userID { get; }
	}
}

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
