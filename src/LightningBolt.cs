/*
 * Draws a lightning bolt as a line of particles from this object to target for 4.5 seconds.
 * startLightning emits zigs particles, keeps the emitter's array and starts LightningHit.follow.
 * While active, each Update rewrites that array along the line with random jitter. stopLightning
 * then stops the hit object and sets every particle's energy to zero so the bolt disappears.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LightningBolt : MonoBehaviour
{
    public	Transform	target;

	public	LightningHit	lightningHit;
    private	int		zigs			= 100;						// The number of particles shown
    private	float	speed			= 0.8f;
    private	float	scale			= 0.4f;
    
    public	Light	startLight;
    public	Light	endLight;
    
    public	float	oneOverZigs;
    private	Particle[]	particles;
	private	bool	isActive		= false;
	
	public	float	timex;
    public	float	timey;
    public	float	timez;
    
    public void Start ()
    {
		particleEmitter.emit = false;
    }
    
    public IEnumerator startLightning ()
    {
    	isActive = true;
        oneOverZigs = 1.0f / zigs;
        
        particleEmitter.Emit(zigs);
        particles = particleEmitter.particles;		// So that the lightning only appears for 4.5 seconds and then is gone
        
        lightningHit.StartCoroutine(lightningHit.follow());
        yield return new WaitForSeconds(4.5f);
        stopLightning();
    }

    public void stopLightning()
    {
    	isActive = false;
    	lightningHit.stop();
    	particleEmitter.Emit(0);
    	removeParticles();
    }
    
    public void removeParticles()
    {
    	if(particles == null) return;
    	
        for(int i = 0 ; i < particles.Length ; i++)
	        particles[i].energy = 0;
        
        particleEmitter.particles = particles;
    }

    public void Update ()
    {
        if(!isActive) return;
        
        timex = Time.time * speed * 0.1365143f;
        timey = Time.time * speed * 1.21688f;
        timez = Time.time * speed * 2.5564f;

        for (float i = 0; i < particles.Length ; i += 1)
	    {
	        // Particle i sits at fraction i/zigs of the way to target; with 100 zigs, particle 50
	        // is halfway there.
	        Vector3	position = Vector3.Lerp(transform.position, target.position, oneOverZigs * i);
	        Vector3	offset = new Vector3(Random.Range(0,2), Random.Range(0,2), Random.Range(0,2));
	        // Jitter grows toward the target end: each axis offset is 0 or 1, because integer
	        // Random.Range excludes 2, times scale times that fraction, so particle 50 moves up to
	        // 0.2 units per axis.
	        position += (offset) * scale * ( i * oneOverZigs);
	        particles[(int)i].position = position;
	        particles[(int)i].color = Color.white;
	        particles[(int)i].energy = 1;
	    }
	    particleEmitter.particles = particles;
    }
}
