// Stand-in of the Unity engine's 2D physics simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Physics2DWorld
	{
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();

		internal static void Register(Rigidbody2D body) { if (!bodies.Contains(body)) bodies.Add(body); }
		internal static void Unregister(Rigidbody2D body) { bodies.Remove(body); }
		internal static void Register(Collider2D collider) { if (!colliders.Contains(collider)) colliders.Add(collider); }
		internal static void Unregister(Collider2D collider) { colliders.Remove(collider); }

		internal static void Step(float dt) { }
	}
}
