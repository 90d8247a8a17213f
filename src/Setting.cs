/*
 * A settings screen ties a slider to the shared AudioManager volume and goes back to the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Setting : MonoBehaviour
{
    public Slider volumeSlider;
    private AudioManager audioManager;
    public string MainMenuSceneName;

    private void Start()
    {
        AudioManager.instance.IsPlaying();
        audioManager = AudioManager.instance;
        // The slider starts at the stored volume.
        volumeSlider.value = audioManager.GetVolume();
        
    }

    public void SetVolume(float volume)
    {
        // This reads the slider's value, and AudioManager saves it.
        audioManager.SetVolume(volumeSlider.value);
    }

    public void Back()
    {
        audioManager.PlayButton();
        SceneManager.LoadScene(MainMenuSceneName);
    }
}
