/*
 * When enabled, keeps this object's circle collider from colliding with its parent's polygon
 * collider.
 */
using UnityEngine;

public class wheelignore : MonoBehaviour {

    void OnEnable()
    {
        Physics2D.IgnoreCollision(transform.GetComponent<CircleCollider2D>(), transform.parent.GetComponent<PolygonCollider2D>());
    }
}
