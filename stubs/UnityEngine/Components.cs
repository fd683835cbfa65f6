// Stand-in for the Unity engine: cameras, meshes, rendering, sound and physics components. Nothing
// is drawn and no physics runs; played sound is a line on stdout.
using System;

namespace UnityEngine {
	/// <summary>
	/// A perspective camera at its transform, covering the whole screen.
	/// </summary>
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		
		public static Camera main {
			get {
				foreach(GameObject go in Engine.objects) {
					Camera cam = go.GetComponent<Camera>();
					if(go.active && go.tag == "MainCamera" && cam != null && cam.enabled) { return cam; }
				}
				return null;
			}
		}
		
		/// <summary>
		/// Viewport 0..1 on the plane at distance z in front of the camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 point) {
			float halfHeight = point.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 local = new Vector3((point.x * 2f - 1f) * halfWidth, (point.y * 2f - 1f) * halfHeight, point.z);
			return transform.position + transform.rotation * local;
		}
		
		public Vector3 ScreenToWorldPoint(Vector3 point) {
			return ViewportToWorldPoint(new Vector3(point.x / Screen.width, point.y / Screen.height, point.z));
		}
	}
	
	public class Mesh : Object {
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
		
		/// <summary>
		/// Nothing is lit here, so there are no normals to work out.
		/// </summary>
		public void RecalculateNormals() {
		}
	}
	
	public class MeshFilter : Component {
		public Mesh mesh;
	}
	
	public class MeshCollider : Component {
		public Mesh sharedMesh;
	}
	
	public class Renderer : Behaviour {
		public Material material;
	}
	
	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
	}
	
	public class Texture : Object {
	}
	
	public class Texture2D : Texture {
	}
	
	public class TextMesh : Component {
		public string text = "";
	}
	
	public class AudioClip : Object {
	}
	
	public class AudioSource : Behaviour {
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public AudioClip clip;
		
		public void Play() {
			Console.WriteLine("Play " + clip.name + " (pitch " + pitch + ")");
		}
		
		public void PlayOneShot(AudioClip oneShot) {
			Console.WriteLine("Play " + oneShot.name);
		}
	}
	
	public class Rigidbody : Component {
		public Vector3 position { get { return transform.position; } }
		
		public void AddForceAtPosition(Vector3 force, Vector3 position) {
		}
	}
	
	public class ParticleEmitter : Behaviour {
	}
	
	public class Animation : Behaviour {
		public bool isPlaying;
		
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
