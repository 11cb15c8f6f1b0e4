/*
 * Gives the player the hammer once. The first player entry shows an info panel and sets the
 * HermelinaPutHammer and GetHammer flags, later entries do nothing, and leaving hides the panel.
 */
using UnityEngine;

public class HermelinaEvents : MonoBehaviour
{
    [SerializeField] GameObject InfoPanel;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !MainManager.Instance.GameEvents["HermelinaPutHammer"])
        {
            Debug.Log("Máš kladivo");
            InfoPanel.SetActive(true); 
            MainManager.Instance.GameEvents["HermelinaPutHammer"] = true;
            MainManager.Instance.GameEvents["GetHammer"] = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            InfoPanel.SetActive(false);
        }
    }
}
