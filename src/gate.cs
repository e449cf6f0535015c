/*
 * Opens the gate by playing the "gateopen" state, then plays "gateclose" one second later; run is
 * private and is reached by SendMessage, as from keytimer's doit. With isloop set, Start waits
 * delay seconds before the first run, and the cycle repeats with one second between closing and
 * reopening.
 */
using UnityEngine;
using System.Collections;

public class gate : MonoBehaviour
{
	private Animator gateanim;
	public bool isloop;
	public float delay;
	public bool doit;

	// Use this for initialization
	void Awake()
	{
		gateanim=gameObject.GetComponent<Animator>();
	}
	void Start()
	{
		if (isloop==true)
			StartCoroutine(delayloop());
	}
	void run()
	{
		doit=true;
		gateanim.Play("gateopen");
		StartCoroutine(waitandclose());
	}
	
	IEnumerator waitandclose()
	{
		yield return StartCoroutine(WaitForRealSeconds(1));
		doit=false;
		gateanim.Play("gateclose");
		if (isloop==true)
			StartCoroutine(waitandopen());
	}
	IEnumerator waitandopen()
	{
		yield return StartCoroutine(WaitForRealSeconds(1));
		run ();
	}
	IEnumerator delayloop()
	{
		yield return StartCoroutine(WaitForRealSeconds(delay));
		run ();
	}
	
	private float tt;
	private	IEnumerator WaitForRealSeconds(float time)
	{
		tt=0f;
		
		// Counts time by adding Time.deltaTime each frame, so the wait stalls while timeScale is
		// 0.
		while(tt<time)
		{
			tt += Time.deltaTime;
			yield return null;
		}
	}
}
