/*
 * Floating damage number that EnemyData spawns on each hammer hit. While the enemy has life left,
 * it shows the damage, drifts up while fading and then destroys itself. Otherwise it spawns death
 * particles, stops the enemy's coroutines, hides the enemy and destroys itself at once.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Splines;


public class EnemyDamage : MonoBehaviour
{
    [SerializeField] GameObject ParticleSpiderDeath;
    private float currentPosition_Y;
    TMP_Text DamageText;
   
    private void Awake()
    {
        DamageText = GetComponent<TMP_Text>();
        currentPosition_Y = transform.position.y;
    }

    public void StartDamage(float EnemyLive, float Power, GameObject collision)
    {
        if (EnemyLive > 0)
        {
            DamageText.text = $"-{Power}";
            DamageMove();
        }
        else
        {          
            DeathThis(collision);
        }

    }
    public void DeathThis(GameObject collision)
    {
        // The += also moves this text object up 0.3 while giving the spawn position.
        Instantiate(ParticleSpiderDeath, transform.position += new Vector3(0,0.3f,0), Quaternion.identity);
        StopAllCoroutines();
        collision.GetComponent<EnemyData>().StopAllCoroutines();
        collision.SetActive(false);
        Destroy(gameObject);
    }
    public void DamageMove()
    {
        StartCoroutine(DamageMoveCoroutine());
    }
    private IEnumerator DamageMoveCoroutine()
    {
        
        Color color;
        // Each step raises the text by 0.05 and lowers alpha by 0.05 every 0.05 seconds, so from
        // full alpha it takes about 20 steps.
        while (DamageText.color.a >= 0)
        {
            transform.position += new Vector3(0, 0.05f, 0);
            color = DamageText.color;
            color.a -= 0.05f;
            DamageText.color = color;
            yield return new WaitForSeconds(0.05f);
            
        }
        DamageText.text = string.Empty;
        color = DamageText.color;
        color.a = 1;
        DamageText.color = color;
        transform.position = new Vector3(transform.position.x, currentPosition_Y, transform.position.z);
        Destroy(gameObject);
    }
    
   
}
