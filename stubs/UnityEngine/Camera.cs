// A plain stand-in for the Unity engine, not the engine: a perspective camera, the screen, and a ray test
// against box colliders, written from the calls that src/ makes.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	// A perspective camera at its transform, looking along its forward.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float[] layerCullDistances = new float[32];

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		float halfHeight { get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((v.x / (v.z * halfHeight * aspect) + 1) * Screen.width / 2, (v.y / (v.z * halfHeight) + 1) * Screen.height / 2, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			var d = new Vector3((2 * position.x / Screen.width - 1) * halfHeight * aspect, (2 * position.y / Screen.height - 1) * halfHeight, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
	}

	public static class Physics
	{
		// The nearest hit among enabled colliders on the mask's layers. Each collider is an axis-aligned
		// box at its transform's position, sized by its localScale; a box round the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			bool found = false;
			foreach (GameObject g in Engine.objects)
			{
				Collider c = g.GetComponent<Collider>();
				if (!c || !c.enabled || (layerMask & 1 << g.layer) == 0) continue;
				Vector3 centre = g.transform.position, size = g.transform.localScale;
				float near = 0, far = maxDistance;
				int face = -1;
				for (int i = 0; i < 3; i++)
				{
					float low = (centre[i] - size[i] / 2 - origin[i]) / direction[i], high = (centre[i] + size[i] / 2 - origin[i]) / direction[i];
					if (low > high) { float swap = low; low = high; high = swap; }
					if (float.IsNaN(low) || float.IsNaN(high)) far = -1;
					if (low > near) { near = low; face = i; }
					if (high < far) far = high;
				}
				if (face < 0 || near > far) continue;
				maxDistance = near;
				found = true;
				hit.point = origin + direction * near;
				hit.normal = Vector3.zero;
				hit.normal[face] = direction[face] > 0 ? -1 : 1;
			}
			return found;
		}
	}
}
