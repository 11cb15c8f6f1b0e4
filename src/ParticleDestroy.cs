/*
 * Plays the particle system on start and destroys the object one second later, whether or not the
 * particles have finished.
 */
using System.Collections;
using UnityEngine;

public class ParticleDestroy : MonoBehaviour
{
    ParticleSystem particle;
    private void Start()
    {
        particle = GetComponent<ParticleSystem>();
        StartCoroutine(PlayParticle());
    }
    IEnumerator PlayParticle()
    {
        particle.Play();
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
    
}
