/*
 * Starts the particle system at once and its audio 0.3 seconds later, delayed by a coroutine so
 * the call returns immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kameny : MonoBehaviour
{
    ParticleSystem m_ParticleSystem;
    private AudioSource audioSource;

    private void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
        audioSource = GetComponent<AudioSource>();
    }
    public void StartStoneRain()
    {
        
        StartCoroutine(Wait());
        m_ParticleSystem.Play();
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.3f);
        audioSource.Play();
    }
}
