/*
 * Works out mutual damage when the player's trigger meets an enemy, applies it to both sides and
 * spawns a damage display for each. Touching a GoNextLevel trigger raises NextLevel instead.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{
    [SerializeField] public GameObject EnemyDamagePrefab;
    [SerializeField] public GameObject PlayerDamagePrefab;
    private float DamageToEnemy;
    private float DamageToPlayer;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            var enemy = collision.gameObject.GetComponent<EnemyData>();
            // Both sides' strength is damage times life. All values are read before any life
            // changes, so the enemy's share uses the player's life before this hit.
            var enemyDamage = enemy.Damage * enemy.EnemyLive;
            var playerDamage = 100 * MainManager.Instance.PlayerDamage;
            // Example: an enemy with Damage 5 and life 100 gives 500; the player with damage 10
            // gives 1000. Then 500/1000*10/2 is 2.5, which rounds up to 3.
            DamageToPlayer = Mathf.Ceil((enemyDamage / playerDamage * 10f) / 2);//round up for integers
            // With the same numbers and player life 100: 100*10/(100*5) is 2, so the enemy loses
            // 2.
            DamageToEnemy = Mathf.Abs(Mathf.RoundToInt(MainManager.Instance.PlayerLive * MainManager.Instance.PlayerDamage / (enemy.EnemyLive * enemy.Damage)));
            // Both amounts are at least 1, so every hit costs each side something.
            if (DamageToPlayer < 1f) { DamageToPlayer = 1f; }
            if (DamageToEnemy < 1f) { DamageToEnemy = 1f; }
            MainManager.Instance.PlayerLiveDec(DamageToPlayer);
            enemy.EnemyLive -= DamageToEnemy;
            
            // The displays get life values after the damage has been applied.
            Instantiate(PlayerDamagePrefab, transform.position + new Vector3(0, 2f, 0), Quaternion.identity).GetComponent<PlayerDamage>().StartDamage(MainManager.Instance.PlayerLive, DamageToPlayer, collision.gameObject);

            Instantiate(EnemyDamagePrefab, transform.position + new Vector3(0, 0.05f, 0), Quaternion.identity).GetComponent<EnemyDamage>().StartDamage(enemy.EnemyLive, DamageToEnemy, collision.gameObject);
        }

        if (collision.tag == "GoNextLevel")
        {
            EventManager.Instance.TriggerEvent("NextLevel", gameObject);
        }
    }
}
