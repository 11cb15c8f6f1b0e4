/*
 * Main-menu logic: on start it enables the Continue button only when a save file exists under
 * Application.persistentDataPath, and its public methods start scenes, swap the menu and About
 * panels, and quit.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartController : MonoBehaviour
{
    [SerializeField] GameObject MenuGo;
    [SerializeField] GameObject AboutGo;
    [SerializeField] Button ContinueGameBtn;
    private string SavePath;

    private void Start()
    {
        SavePath = Application.persistentDataPath + "/SaveData.json";
        if (System.IO.File.Exists(SavePath))
        {
            ButtonSetActive(ContinueGameBtn);
        }
        else
        {
            ButtonSetDeactive(ContinueGameBtn);
        }
    }
    /// <summary>
    /// A new game deletes any save first, so Continue is disabled on the next menu start; then
    /// scene build index 1 is loaded.
    /// </summary>
    public void NewGame()
    {
        if (System.IO.File.Exists(SavePath))
        {
            System.IO.File.Delete(SavePath);

        }
        SceneManager.LoadScene(1);
    }
    public void ContinueGame()
    {

        // Continue loads build index 2 without reading the save here.
        SceneManager.LoadScene(2);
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
        Application.Quit();
    }

    private void ButtonSetActive(Button button)
    {
        button.interactable = true;

        TextMeshProUGUI textMeshProButton = button.GetComponentInChildren<TextMeshProUGUI>();
        Color ButtonColor = textMeshProButton.color;
        ButtonColor.a = 1;
        textMeshProButton.color = ButtonColor;
    }
    /// <summary>
    /// A disabled button's label is shown at half opacity; ButtonSetActive restores full opacity.
    /// </summary>
    private void ButtonSetDeactive(Button button)
    {
        button.interactable = false;

        TextMeshProUGUI textMeshProButton = button.GetComponentInChildren<TextMeshProUGUI>();
        Color ButtonColor = textMeshProButton.color;
        ButtonColor.a = 0.5f;
        textMeshProButton.color = ButtonColor;
    }
}
