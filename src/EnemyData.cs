/*
 * Holds an enemy's life and damage factor, flashes it red on player contact and takes life on each
 * hammer hit. Each hit spawns an EnemyDamage object, which either shows the loss or, once life is
 * zero or less, removes this enemy.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Splines;
using UnityEngine.UI;

public class EnemyData : MonoBehaviour
{

    [SerializeField] public float EnemyLive = 20;
    [SerializeField] public float Damage = 2f;
    [SerializeField] public GameObject EnemyDamagePrefab;


    SpriteRenderer sprite;

    private void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            
            StartCoroutine(FlashingCoroutine());
        }
        if (collision.gameObject.tag == "Hammer")
        {
            
            HammerDamage();
        }
    }

    private void HammerDamage()
    {
        // Loss is PlayerLive times HammerDamage over Damage times EnemyLive, rounded, made
        // positive and at least 1. For example, 6 lives, hammer 2, Damage 2 and EnemyLive 20 give
        // 12/40 = 0.3, which rounds to 0 and is raised to 1. With the same player values, hits
        // grow as EnemyLive falls.
        float GepardHealth = Damage * EnemyLive;
        float PlayerDamageToSpider = Mathf.Abs(Mathf.RoundToInt((MainManager.Instance.PlayerLive * MainManager.Instance.HammerDamage) / GepardHealth));
        if(PlayerDamageToSpider < 1)
            PlayerDamageToSpider = 1;
        EnemyLive -= PlayerDamageToSpider;
        Instantiate(EnemyDamagePrefab, transform.position + new Vector3(0,0.05f,0), Quaternion.identity).GetComponent<EnemyDamage>().StartDamage(EnemyLive, PlayerDamageToSpider, gameObject);
    }
   

    IEnumerator SplineTime()
    {
        while (true)
        {
            if (gameObject.TryGetComponent(out SplineAnimate splineAnimate))
            {
                Debug.Log(splineAnimate.StartOffset);
            }
            yield return new WaitForSeconds(1f);

        }
    }
    IEnumerator FlashingCoroutine()
    {
        if (!gameObject.activeSelf) yield return null;
        Color EnemyColor;
        EnemyColor = sprite.color;
        // Five red-then-original cycles of 0.05 seconds each, ending early if the object is
        // deactivated, as EnemyDamage does on death.
        for (int i = 0; i < 5; i++)
        {
            if (!gameObject.activeSelf) yield break;
            sprite.color = Color.red;
            yield return new WaitForSeconds(0.05f);
            sprite.color = EnemyColor;
            yield return new WaitForSeconds(0.05f);

        }
    }


}
