/*
 * Draws a straight two-point line with the stone material between startPoint and endPoint.
 * setGuidePoint shifts both ends by a fixed offset and puts them at z -0.1. The renderer gets the
 * points once, in createGuideLine, so setGuidePoint must run before Start.
 */
using UnityEngine;

[System.Serializable]
public class GuideLine : MonoBehaviour {
	public Vector3 startPoint;
	public Vector3 endPoint;
	public Camera camera3D;
	public Camera camera2D;
	public Material stoneMaterial;
	public LineRenderer lineRenderer;
	public Vector2 normalize;
	private Vector2 offset = new Vector2(0.2f, -1.4f);
	public GameObject point;
	public GameObject guide;
	public Vector2 guidePoint;
	public int guideCount;
	public float startInterval = 2;
	public float baseInterval = 1;
	public float interval = 2;
	public float hierarchyDistance = 10;
	
	public virtual void Start () {
		stoneMaterial = Resources.Load("Texture/WorldMap/Materials/stone", typeof(Material)) as Material;
		createGuideLine();
	}
	public virtual void createGuideLine () {
		lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.castShadows = false;
		lineRenderer.receiveShadows = false;
		lineRenderer.material = stoneMaterial;
		lineRenderer.SetPosition(0, startPoint);
		lineRenderer.SetPosition(1, endPoint);
		lineRenderer.SetWidth(0.25f, 0.25f);
	}
	/// <summary>
	/// The z values of the Vector3s are dropped; the Vector2 overload sets z itself.
	/// </summary>
	public virtual void setGuidePoint (Vector3 start, Vector3 end) {
		setGuidePoint(new Vector2(start.x, start.y), new Vector2(end.x, end.y));
	}
	public virtual void setGuidePoint (Vector2 start, Vector2 end) {
		// Example: start (1, 2) becomes (1.2, 0.6, -0.1).
		startPoint = new Vector3(start.x + offset.x, start.y + offset.y, -0.1f);
		endPoint = new Vector3(end.x + offset.x, end.y + offset.y, -0.1f);
	}
	
	public virtual void Main () {} // for UnityScript
}
