/*
 * Draws a jittering bolt from this object to the target by laying a fixed set of particles along
 * the straight line between them and pushing each off that line with Perlin noise. Start emits
 * zigs particles once and caches the array. Update rewrites their positions, colour and energy
 * each frame and assigns the array back, because the emitter only sees changes once the array is
 * reassigned.
 */
using UnityEngine;

public class LightningBolt : MonoBehaviour {
    private Perlin noise = new Perlin();
    public int zigs = 100;
    public float speed = 1f;
    public float scale = 1f;
    public Transform target;
    private float oneOverZigs;
    private Particle[] particles;

    private EllipsoidParticleEmitter epe;

    void Start() {
        epe = gameObject.GetComponent<EllipsoidParticleEmitter>();
        oneOverZigs = 1f/zigs;
        epe.Emit(zigs);
        particles = epe.particles;
    }

    void Update() {
        float timex = Time.time* speed* 0.1365143f;
        float timey = Time.time* speed* 1.21688f;
        float timez = Time.time* speed* 2.5564f;

        for(int i = 0; i < particles.Length; i++)
        {
            // Particle i sits at fraction i/zigs of the way along the line, so with zigs 100 the
            // last particle, i 99, stops at 0.99 rather than on the target.
            Vector3 position = Vector3.Lerp(transform.position,target.position, oneOverZigs * i);
            Vector3 offset = new Vector3(noise.Noise(timex + position.x, timex + position.y, timex + position.z),
                noise.Noise(timey + position.x, timey + position.y, timey + position.z),
                noise.Noise(timez + position.x, timez + position.y, timez + position.z));
            // The noise offset is weighted by the same fraction, so the first particle stays
            // exactly on this object and the displacement grows toward the far end; at i 50 of 100
            // it is half of scale.
            position += (offset * scale * (i * oneOverZigs));

            particles[i].position = position;
            particles[i].color = Color.white;
            // Energy is set back to 1 every frame, so the particles are kept alive rather than
            // running out.
            particles[i].energy = 1.0f;
        }
        epe.particles = particles;
    }
}
