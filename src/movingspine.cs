/*
 * Draws a jittering beam of legacy particles from this object toward target and kills what the
 * beam touches. A non-trigger collider on layers 8, 9, 12 or 13 shortens the beam. If that
 * collider belongs to the player or to "wheel", AT-38 dies; if its object is on layer 12, that
 * object is sent "die". Start fixes the particle count, and Update lays the particles along the
 * beam with Perlin noise.
 */
using UnityEngine;

public class movingspine : MonoBehaviour
{
	public Transform target;
	private int zigs = 100;
	private float speed = 5f;
	private float scale = .1f;
	private float oneOverZigs;
	
	private Particle[] particles;

	private EllipsoidParticleEmitter epe;
	
	private RaycastHit2D hit;
	private Vector3 hitpoint;
	
	private Perlin noise = new Perlin();
	
	private int mask=1 << 8 | 1 << 9 | 1 << 12 | 1 << 13;
	//layermask
	void Start()
	{
		// The cast happens before the multiply, so a distance of 2.7 gives 2 * 20 = 40 particles,
		// and a distance under 1 gives none.
		zigs= (int) Vector2.Distance (transform.position, target.transform.position) * 20;
		epe = GetComponent<EllipsoidParticleEmitter>();
		oneOverZigs = 1f / zigs;
		epe.Emit(zigs);
		particles = epe.particles;

	}
	void Update()
	{
		raycast();
		

		// The offset grows with Time.time at a different rate on each axis, so the noise pattern
		// drifts.
		Vector3 movementOffset = new Vector3( Time.time * speed * 0.1365143f, Time.time * speed * 1.21688f, Time.time * speed * 2.5564f);
		for (int i = 0; i < particles.Length; i++)
		{
			Vector3 position = Vector3.Lerp(transform.position, hitpoint, oneOverZigs * i);
			Vector3 offset = new Vector3(noise.Noise(movementOffset.x + position.x, movementOffset.x + position.y, movementOffset.x + position.z), noise.Noise(movementOffset.y + position.x, movementOffset.y + position.y, movementOffset.y + position.z), noise.Noise(movementOffset.z + position.x, movementOffset.z + position.y, movementOffset.z + position.z));
			// The noise is scaled by i / zigs, so the first particle stays on this object and the
			// far end jitters most.
			position += (offset * scale * ((float)i / zigs));

			particles[i].position = position;
			particles[i].color = Color.white;
			particles[i].energy = 1.0f;
		}

		epe.particles = particles;
	}
	
	void raycast()
	{
		// Only the first hit counts: if it is a trigger, the beam stays at full length even when a
		// solid collider lies behind it.
		if (Physics2D.Linecast(transform.position,target.transform.position,mask) == true && Physics2D.Linecast(transform.position,target.transform.position,mask).collider.isTrigger == false)
		{
			hitpoint = Physics2D.Linecast(transform.position,target.transform.position,mask).point;
			if(Physics2D.Linecast(transform.position,target.transform.position,mask).transform.tag=="Player" || Physics2D.Linecast(transform.position,target.transform.position,mask).transform.name=="wheel")
			{
				GameObject.Find("AT-38").GetComponent<animationcontroller>().die("ms");
			}
			else if (Physics2D.Linecast(transform.position,target.transform.position,mask).transform.gameObject.layer == 12)
			{
				Physics2D.Linecast(transform.position,target.transform.position,mask).transform.gameObject.SendMessage("die");
			}
		}  
		else
		hitpoint=target.transform.position;
	}
}
