/*
 * Wreck piece of the AT-38 (wheel1, susp1 or body1) that stops colliding with the AT-38's body,
 * susp and wheel colliders, gets a random push and removes its whole wreck after three seconds.
 */
using UnityEngine;
using System.Collections;

public class dead38rb : MonoBehaviour {
	Rigidbody2D rb;
	GameObject at38;

	// Use this for initialization
	void Start () {
		at38 = GameObject.Find("AT-38");
		
		// The piece's own collider is picked by its name: wheel1 uses a circle, susp1 a box, and
		// body1 the box on its child named collider; any other name skips the ignore step.
		if (transform.name == "wheel1"){
			Physics2D.IgnoreCollision (GetComponent<CircleCollider2D>(), at38.GetComponent<PolygonCollider2D>());
			Physics2D.IgnoreCollision (GetComponent<CircleCollider2D>(), at38.transform.FindChild("susp").GetComponent<BoxCollider2D>());
			Physics2D.IgnoreCollision (GetComponent<CircleCollider2D>(), at38.transform.FindChild("wheel").GetComponent<CircleCollider2D>());
			}
		else if (transform.name == "susp1"){
			Physics2D.IgnoreCollision (GetComponent<BoxCollider2D>(), at38.GetComponent<PolygonCollider2D>());
			Physics2D.IgnoreCollision (GetComponent<BoxCollider2D>(), at38.transform.FindChild("susp").GetComponent<BoxCollider2D>());
			Physics2D.IgnoreCollision (GetComponent<BoxCollider2D>(), at38.transform.FindChild("wheel").GetComponent<CircleCollider2D>());
			}
		else if (transform.name == "body1"){
			Physics2D.IgnoreCollision (transform.FindChild("collider").GetComponent<BoxCollider2D>(), at38.GetComponent<PolygonCollider2D>());
			Physics2D.IgnoreCollision (transform.FindChild("collider").GetComponent<BoxCollider2D>(), at38.transform.FindChild("susp").GetComponent<BoxCollider2D>());
			Physics2D.IgnoreCollision (transform.FindChild("collider").GetComponent<BoxCollider2D>(), at38.transform.FindChild("wheel").GetComponent<CircleCollider2D>());
			}
		
		rb = gameObject.GetComponent<Rigidbody2D>();
		// Random.Range with integers excludes the upper bound, so each axis gains 0, 1 or 2, never
		// a negative push.
		rb.velocity += new Vector2 (Random.Range (0,3),Random.Range (0,3));
		StartCoroutine (destroi ());
		}

	IEnumerator destroi () {
		yield return new WaitForSeconds(3);		
		// Removes this piece's own wreck, three seconds after spawn.
		Destroy (transform.root.gameObject);
		}
}
