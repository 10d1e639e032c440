using UnityEngine;

/// <summary>
/// Scrolls the first material's texture offset by xspeed and yspeed units per second. The offset
/// grows without bound.
/// </summary>
public class test_uv : MonoBehaviour {
	public float xspeed;
	public float yspeed;
	private Vector2 v2;
	// Use this for initialization
	void Start () {
		v2 = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
		v2.x += Time.deltaTime * xspeed;
		v2.y += Time.deltaTime * yspeed;
		GetComponent<Renderer> ().materials [0].mainTextureOffset = v2;
	}
}
