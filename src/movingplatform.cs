/*
 * Moves the platform through the chain of relative offsets in step, easing each leg over lerpTime.
 * FixedUpdate starts the next leg when the local position reaches startPos plus the current
 * offset. It walks forward, then backward if loopreverse is set, and one-second coroutines flip
 * the reverse flag. doit is cleared only when the platform reaches step 0 in reverse without
 * isloop.
 */
using UnityEngine;
using System.Collections;

public class movingplatform : MonoBehaviour {
	public bool isloop;
	public bool loopreverse=true;
	public bool activespeed;
	public Vector2[] step;
	public float[] stepspeed;
	private int currentstep;
	
	private float lerpTime = 1f;
	
	public bool doit = false;
	float currentLerpTime;
	Vector3 startPos;
	Vector3 endPos;
	
	
	bool reverse=false;
	
	void Start () 
	{
		if (isloop == true)
			run();
	}
	IEnumerator waitandreverse()
	{
		yield return new WaitForSeconds(1f);
		reverse=true;
	}
	IEnumerator waitandforward()
	{
		yield return new WaitForSeconds(1f);
		reverse=false;
	}
	void run()
	{
		doit=true;
		reverse=false;
	}
	void FixedUpdate () 
	{
		// The length check keeps currentstep in range, so an empty step array never moves.
		if (doit == true && currentstep < step.Length)
		{	
			if ((Vector2)transform.localPosition == (Vector2)startPos + step[currentstep] && reverse == false)
			{
				currentLerpTime=0;
				startPos = transform.localPosition;
				if (currentstep+1 < step.Length)
				{
					currentstep ++;
					endPos = (Vector2)transform.localPosition + step[currentstep];
				}
				if (currentstep+1 == step.Length)
				{
					if (loopreverse == true)
					{
						// The flag flips one second after the last leg starts, overlapping that
						// leg, which takes one second at unit speed.
						StartCoroutine("waitandreverse");
					}
					else
					{
						StartCoroutine("waitandforward");
						currentstep=0;
					}
				}
			}
			else if ((Vector2)transform.localPosition == (Vector2)startPos - step[currentstep] && reverse == true)
			{
				currentLerpTime=0;
				startPos = transform.localPosition;
				if (currentstep>0)
				{
					currentstep--;
					endPos = (Vector2)transform.localPosition - step[currentstep];
				}
				if (currentstep == 0)
				{
					if (isloop==true)
					{
						StartCoroutine("waitandforward");
					}
					else
					{
						doit=false;
					}
				}
			}


			// With activespeed set, a stepspeed of 2 finishes the current leg in 0.5 s.
			if (activespeed)
				currentLerpTime += Time.deltaTime*stepspeed[currentstep];
			else
				currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) 
			{
				currentLerpTime = lerpTime;

			}
			
			float lerpPerc = currentLerpTime / lerpTime;
			// Smootherstep 6t^5-15t^4+10t^3 eases both ends; t = 0.25 gives about 0.10, and t =
			// 0.5 gives 0.5.
			lerpPerc=lerpPerc*lerpPerc*lerpPerc*(lerpPerc*(6f*lerpPerc-15)+10);
			
			transform.localPosition = Vector3.Lerp(startPos, endPos, lerpPerc);
		}
	}
}
