/*
 * On "run", plays "spineoff" and disables the "collider" child. One second of scaled time later it
 * plays "spineon" and re-enables the child, and doit is true during that gap.
 */
using UnityEngine;
using System.Collections;

public class spine : MonoBehaviour
{
	public bool doit;
	private Transform collider;
	private Animator spineanim;

	void Start ()
	{
		collider = transform.FindChild("collider");
		spineanim=GetComponent<Animator>();
	}
	void run()
	{
		
		doit=true;
		spineanim.Play("spineoff");
		collider.gameObject.SetActive(false);
		StartCoroutine(waitandon());
	}
	IEnumerator waitandon()
	{
		yield return new WaitForSeconds(1);
		doit=false;
		spineanim.Play("spineon");
		collider.gameObject.SetActive(true);
	}
}
