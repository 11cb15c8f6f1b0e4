/*
 * Spawns a copy of the particle prefab 0.2 units above this object on every trigger entry, then
 * plays it.
 */
using UnityEngine;

public class HammerCollider : MonoBehaviour
{

    [SerializeField] private ParticleSystem HammerParticlePrefab;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        ParticleSystem particle = Instantiate(HammerParticlePrefab, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
        particle.Play();
    }
}
