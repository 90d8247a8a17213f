/*
 * Main menu buttons play the shared click sound before loading a scene or quitting. A mute toggle
 * drives the shared AudioManager and shows or hides an image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public string gameSceneName;
    public string settingSceneName;
    private AudioManager audioManager;
    public Toggle muteToggle;
    public GameObject TargetImage;

    private void Start()
    {
        audioManager = AudioManager.instance;
        // GetInt returns 0 when the key is missing, so the toggle starts unmuted on first run.
        muteToggle.isOn = PlayerPrefs.GetInt("is_muted") == 1;
    }

    public void StartGame()
    {
        audioManager.PlayButton();
        SceneManager.LoadScene(gameSceneName);
    }

    public void OpenSetting()
    {
        audioManager.PlayButton();
        // The additive load keeps the menu scene loaded under the settings scene.
        SceneManager.LoadScene(settingSceneName, LoadSceneMode.Additive);
    }

    public void QuitGame()
    {
        audioManager.PlayButton();
        Application.Quit();
    }

    public void OnMuteToggle(bool isMuted)
    {
        audioManager.SetMute(muteToggle.isOn);

        audioManager.SetMute(muteToggle.isOn);
        audioManager.PlayButton();
        // The image shows only while sound is on.
        if(isMuted){
            TargetImage.gameObject.SetActive(false);
        }else{
            TargetImage.gameObject.SetActive(true);
        }
        
    }
}
