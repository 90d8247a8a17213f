using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one duel: countdown, player pick, random enemy pick after a second, 10 damage to the loser,
/// repeat until one side reaches 0 HP.
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameObject countdownObj; // Objek teks countdown
    public GameObject playObj; // Objek menu bermain
    public GameObject resultObj; // Objek menu hasil pertandingan
    public TextMeshProUGUI resultText; // Teks hasil pertandingan
    public GameObject popupObj;
    public AudioSource sfxDamage;
    public AudioClip damageclip1;

    public AudioClip damageclip2;
    public AudioClip clashclip;

    public Image PlayerHPBar;
    public Image EnemyHPBar;

    //buat dapetin nilai hp yang ada di player
    private float playerHP = 100f;
    private float aiHP = 100f;

    private Suit playerSuit; // Suit yang dipilih oleh pemain
    private Suit aiSuit; // Suit yang dipilih oleh komputer

    public enum Suit
    {
        Rock,
        Paper,
        Scissors
    }

    // Method untuk memulai permainan baru
    void Awake()
    {
        // Called from Awake, so every scene load, including RestartGame, begins with a fresh
        // countdown.
        StartGame();
    }
    public void StartGame()
    {
        // Mengatur visi menu hitung mundur dan menu bermain
        countdownObj.SetActive(true);
        playObj.SetActive(false);
        resultObj.SetActive(false);

        // Memulai hitung mundur
        StartCoroutine(CountdownCoroutine());
    }
    /// <summary>
    /// Takes about 4 seconds of scaled time: one blank second, then 3, 2 and 1 for a second each;
    /// with timeScale 0 it stalls.
    /// </summary>
    IEnumerator CountdownCoroutine()
    {
        // Menunggu satu detik
        yield return new WaitForSeconds(1f);

        // Mengatur teks countdown
        countdownObj.GetComponent<TextMeshProUGUI>().text = "3";
        yield return new WaitForSeconds(1f);
    
        countdownObj.GetComponent<TextMeshProUGUI>().text = "2";
        yield return new WaitForSeconds(1f);

        countdownObj.GetComponent<TextMeshProUGUI>().text = "1";
        yield return new WaitForSeconds(1f);

        // Memulai permainan
        StartPlaying();
    }

    void StartPlaying()
    {
        // Mengatur visi menu hitung mundur dan menu bermain
        countdownObj.SetActive(false);
        playObj.SetActive(true);
    }

    // Method untuk memilih Suit
    public void SelectSuit(int suitIndex)
    {
        // The index comes straight from the button, 0 Rock, 1 Paper, 2 Scissors; other values
        // match no case and show no sprite.
        playerSuit = (Suit)suitIndex;
        ShowPlayerSuit();
        // Each call starts its own round coroutine, so a second pick within the one-second wait
        // resolves two rounds.
        StartCoroutine(AICoroutine());
        GameState = "Bermain";
    }

    void ShowPlayerSuit()
    {
        switch (playerSuit)
        {
            case Suit.Rock:
                // Mengubah teks pilihan pemain menjadi batu
                playObj.transform.Find("Player").GetComponent<Image>().sprite = Resources.Load<Sprite>("Player/rock");
                break;
            case Suit.Paper:
                // Mengubah teks pilihan pemain menjadi kertas
                playObj.transform.Find("Player").GetComponent<Image>().sprite = Resources.Load<Sprite>("Player/paper");
                break;
            case Suit.Scissors:
                // Mengubah teks pilihan pemain menjadi gunting
                playObj.transform.Find("Player").GetComponent<Image>().sprite = Resources.Load<Sprite>("Player/scissor");
                break;
        }
    }

    // Coroutine untuk mengatur pilihan Suit oleh komputer
    IEnumerator AICoroutine()
    {
        // Menunggu satu detik untuk efek visual
        yield return new WaitForSeconds(1f);

        // Memilih Suit secara acak
        aiSuit = (Suit)Random.Range(0, 3);

        // Menampilkan pilihan Suit komputer pada objek playObj
        ShowAISuit();

        // Menentukan hasil pertandingan
        DetermineResult();
    }

    // Method untuk menampilkan pilihan Suit komputer pada objek playObj
    void ShowAISuit()
    {
        switch (aiSuit)
        {
            case Suit.Rock:
                // Mengubah teks pilihan komputer menjadi batu
                playObj.transform.Find("Enemy").GetComponent<Image>().sprite = Resources.Load<Sprite>("Enemy/rock"); Debug.Log("Musuh memilih batu");
                break;
            case Suit.Paper:
                // Mengubah teks pilihan komputer menjadi kertas
                playObj.transform.Find("Enemy").GetComponent<Image>().sprite = Resources.Load<Sprite>("Enemy/paper"); Debug.Log("Musuh memilih kertas");
                break;
            case Suit.Scissors:
                // Mengubah teks pilihan komputer menjadi gunting
                playObj.transform.Find("Enemy").GetComponent<Image>().sprite = Resources.Load<Sprite>("Enemy/scissor"); Debug.Log("Musuh memilih gunting");
                break;
        }
    }

    // Method untuk menentukan hasil pertandingan
    void DetermineResult()
    {
        
            // A draw plays the clash sound, changes no HP and skips the win check.
            if (playerSuit == aiSuit)
            {
                //Menentukan suara damage
                sfxDamage.clip = clashclip;
                sfxDamage.Play();
                    StartPlaying();
                return;
            }
                
            else if (playerSuit == Suit.Rock && aiSuit == Suit.Scissors || // Jika player memilih batu dan komputer memilih gunting, player menang
            playerSuit == Suit.Paper && aiSuit == Suit.Rock || // Jika player memilih kertas dan komputer memilih batu, player menang
            playerSuit == Suit.Scissors && aiSuit == Suit.Paper) // Jika player memilih gunting dan komputer memilih kertas, player menang
            {
                // Each loss costs 10 of 100 HP, so ten losses end the match; for example 30 HP
                // gives a fill of 0.3.
                aiHP -= 10f;
                 //Menentukan suara damage
                sfxDamage.clip = damageclip2;
                sfxDamage.Play();
                EnemyHPBar.fillAmount = aiHP / 100f; //update tampilan health bar
            }
            else // Jika player kalah
            {
                playerHP -= 10f;
                //Menentukan suara damage
                sfxDamage.clip = damageclip1;
                sfxDamage.Play();
                PlayerHPBar.fillAmount = playerHP / 100f; //update tampilan health bar
            }

            // HP only drops on the losing side, so at most one check can be true in a given round.
            if(aiHP <= 0f)
            {
                resultText.text = "Player wins!";
                ShowResult();
            }
            else if (playerHP <= 0f)
            {
                resultText.text = "Enemy wins!";
                ShowResult();
            }
                
            else 
            {
                StartPlaying();
            }
    }

    // Method untuk menampilkan hasil pertandingan
    void ShowResult()
    {
        // Mengatur visi menu hasil pertandingan
        playObj.SetActive(true);
        resultObj.SetActive(true);

        // Freezes scaled time so the countdown and round waits cannot advance behind the result
        // screen.
        Time.timeScale = 0f;
        GameState = "Selesai";
    }

    public string GameState { get => _gameState; set => _gameState = value; }

    private string _gameState;

    /// <summary>
    /// Pausing works by zeroing timeScale, which stops WaitForSeconds in the coroutines.
    /// </summary>
    public void ShowPopup()
    {
        // Menampilkan objek popup pause
        Time.timeScale = 0f;
        popupObj.SetActive(true);
        
    }
    public void HidePopup()
    {
        Time.timeScale = 1f;
        popupObj.SetActive(false);
    }

    public void RestartGame()
    {
        // timeScale persists across scene loads, so it is reset to 1 before reloading, or the new
        // countdown would never run.
        Time.timeScale = 1f;
        GameState = "Sebelum Mulai";
        popupObj.SetActive(false);
        SceneManager.LoadScene("Gameplay");
    }

     public void Quit()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Main Menu");
    }
}
