/*
 * Pause menu and its buttons. The Menu event toggles pause by freezing Time.timeScale and showing
 * the menu, and the button handlers switch panels, save, reload or quit.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class MenuController : MonoBehaviour
{
    [SerializeField] GameObject MenuGo;
    [SerializeField] GameObject AboutGo;
    [SerializeField] GameObject ExitQuestion;
    [SerializeField] GameObject MainManagerGo;
    private bool pressESC = false;

    private void Start()
    {
        EventManager.Instance.StartListening("Menu", Menu);

    }

    private void OnDestroy()
    {
        // The event list is static, so the listener is removed with this menu.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.StopListening("Menu", Menu);
        }
    }

    public void Menu(GameObject gameobject)
    {
        // pressESC tracks the pause so each Menu event flips it. RetryGame resets it along with
        // the panel so the next event pauses again.
        pressESC = !pressESC;

        if (pressESC)
        {
            Time.timeScale = 0;
            MenuGo.SetActive(true);
            
        }
        else
        {
            Time.timeScale = 1;
            MenuGo.SetActive(false);
        }
    }

    public void RetryGame()
    {
        Time.timeScale = 1;
        MenuGo.SetActive(false);
       
        pressESC = false;
    }
    public void Save()
    {
        MainManager.Instance.Save();
        Load();
    }
    public void Load()
    {                
        // Drops the current MainManager object before reloading the active scene. timeScale is
        // reset because a paused game would load frozen.
        Destroy(MainManagerGo);

        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void About()
    {
        AboutGo.SetActive(true);
        MenuGo.SetActive(false);

    }
    public void AboutExit()
    {
        MenuGo.SetActive(true);
        AboutGo.SetActive(false);
    }
    public void Exit()
    {      
        MenuGo.SetActive(false);
        ExitQuestion.SetActive(true);
    }
    public void Yes()
    {
        // Yes saves and then quits, while No quits without saving.
        MainManager.Instance.Save();
        No();
    }

    public void No()
    {
        Application.Quit();
    }
}
