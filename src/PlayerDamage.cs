/*
 * Shows a floating damage number on a TMP_Text: StartDamage writes "-Power" while the player has
 * life left, then the text rises and fades before its GameObject is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PlayerDamage : MonoBehaviour
{
    float currentPosition_Y;
    TMP_Text DamageText;
    private void Awake()
    {
        DamageText = GetComponent<TMP_Text>();
        currentPosition_Y = transform.position.y;
    }
    public void StartDamage(float PlayerLive, float Power, GameObject collision)
    {
        if (PlayerLive > 0)
        {
            DamageText.text = '-' + Power.ToString();
            DamageMove();
        }
        else
        {
            Debug.Log("Jsi mrtvý!!!");
        }
    }
    public void DeathThis()
    {
        Destroy(gameObject);
    }
    public void DamageMove() { StartCoroutine(DamageMoveCoroutine()); }
    IEnumerator DamageMoveCoroutine()
    {
        Color color = DamageText.color;

        // Each 0.05 s step lifts the text 0.05 and cuts alpha by 0.05, so from alpha 1 it takes
        // about 20 steps, roughly one second and one unit of rise.
        while (color.a >= 0)
        {
            transform.position += new Vector3(0, 0.05f, 0);

            color = DamageText.color;
            color.a -= 0.05f;
            DamageText.color = color;
            yield return new WaitForSeconds(0.05f);
        }

        DamageText.text = string.Empty;
        color.a = 1;
        DamageText.color = color;
        transform.position = new Vector3(transform.position.x, currentPosition_Y, transform.position.z);
        Destroy(gameObject);
    }
}
