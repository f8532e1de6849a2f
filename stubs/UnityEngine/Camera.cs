// Stand-in for the engine's camera and ray casting (the engine does not run here): a perspective
// camera looking along +Z with a vertical field of view of 60 degrees, and colliders that are
// axis-aligned unit cubes scaled by their size.
using System;

namespace UnityEngine {
	public class Camera : Component {
		static readonly float tanHalfView = (float)Math.Tan(30 / Mathf.Rad2Deg);
		float setAspect;

		public float aspect {
			get { return setAspect > 0 ? setAspect : (float)Screen.width / Screen.height; }
			set { setAspect = value; }
		}

		public void ResetAspect(){
			setAspect = 0;
		}

		/// <summary>A ray from the camera through the pixel, counted from the bottom left.</summary>
		public Ray ScreenPointToRay(Vector3 pixel){
			Vector3 view = new Vector3((2 * pixel.x / Screen.width - 1) * tanHalfView * aspect, (2 * pixel.y / Screen.height - 1) * tanHalfView, 1);
			return new Ray(transform.position, transform.rotation.Turn(view, false));
		}

		/// <summary>The pixel of the point, with its distance along the view direction as z.</summary>
		public Vector3 WorldToScreenPoint(Vector3 point){
			Vector3 view = transform.rotation.Turn(point - transform.position, true);
			float x = (view.x / (view.z * tanHalfView * aspect) + 1) * Screen.width / 2;
			float y = (view.y / (view.z * tanHalfView) + 1) * Screen.height / 2;
			return new Vector3(x, y, view.z);
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction){
			this.origin = origin;
			this.direction = direction * (1 / Vector3.Distance(direction, new Vector3(0, 0, 0)));
		}

		public Vector3 GetPoint(float distance){
			return origin + direction * distance;
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		/// <summary>The nearest collider in the scene that the ray meets within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance){
			hit = new RaycastHit();
			float nearest = float.PositiveInfinity;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			foreach(GameObject gameObject in GameObject.scene){
				if(gameObject.GetComponent<Collider>() == null){
					continue;
				}
				Transform box = gameObject.transform;
				float enter = 0, exit = maxDistance;
				Vector3 position = box.position, size = box.size;
				float[] center = { position.x, position.y, position.z };
				float[] half = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
				for(int axis = 0; axis < 3; axis++){
					float low = (center[axis] - half[axis] - origin[axis]) / direction[axis];
					float high = (center[axis] + half[axis] - origin[axis]) / direction[axis];
					enter = Math.Max(enter, Math.Min(low, high));
					exit = Math.Min(exit, Math.Max(low, high));
				}
				if(enter <= exit && enter < nearest){
					nearest = enter;
					hit.transform = box;
				}
			}
			return hit.transform != null;
		}
	}
}
