/*
 * Turns the bowl's BoxCollider2D width into an x range, widened by offset on each side, and moves
 * the two edge transforms to its ends; it runs in edit mode too. For example, bounds from -2 to 2
 * with offset 0.5 give limits -2.5 and 2.5.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Bowl : MonoBehaviour {
  public Transform[] edges;
  public float[] limits;
  public float offset;

  BoxCollider2D _collider;

  public void Start() {
    if (_collider == null) {
      _collider = GetComponent<BoxCollider2D>();
    }
    limits = new float[2];
    limits[0] = _collider.bounds.min.x - offset;
    limits[1] = _collider.bounds.max.x + offset;

    edges[0].position = new Vector3(limits[0], transform.position.y);
    edges[1].position = new Vector3(limits[1], transform.position.y);
  }
}
