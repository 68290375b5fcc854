/*
 * Drives the main menu: four panel holders of which the navigation handlers show one at a time,
 * three volume sliders tied to AudioController and PlayerPrefs, and a quit sequence. Awake picks
 * the opening panel from a flag other scenes set; Start loads saved settings, writing defaults for
 * missing keys, and refreshes the chapter panels; slider handlers change volume live while
 * ApplyClicked saves it.
 */
using System.Collections;
using Framework;
using SoundManager;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    [SerializeField] private Slider _masterVolumeSlider;
    [SerializeField] private Slider _musicVolumeSlider;
    [SerializeField] private Slider _sfxVolumeSlider;

    public SoundManager.EffectSoundBank shortFarts;
    public SoundManager.EffectSoundBank quitFart;

    public GameObject mainMenuHolder;
    public GameObject optionsHolder;
    public GameObject chapterSelectHolder;
    public GameObject quitHolder;

    public ChapterPanel[] chapterPanels;

    private bool _isQuitting;
    private void Awake()
    {
        // Set by other scenes before loading this one; cleared below so only the next visit opens
        // on chapter select.
        if (ChapterController.autoLoadChapterSelectFromMenu)
        {
            mainMenuHolder.SetActive(false);
            optionsHolder.SetActive(false);
            chapterSelectHolder.SetActive(true);
            quitHolder.SetActive(false);
        }
        else
        {
            mainMenuHolder.SetActive(true);
            optionsHolder.SetActive(false);
            chapterSelectHolder.SetActive(false);
            quitHolder.SetActive(false);
        }

        ChapterController.autoLoadChapterSelectFromMenu = false;
    }

    private void Start()
    {
        Initialize();
    }

    private void Update()
    {
        if (Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            // Quits immediately, skipping the quit panel and sound that the button path plays.
            Application.Quit();
        }
    }

    public void PlayButtonClicked()
    {
        mainMenuHolder.SetActive(false);
        optionsHolder.SetActive(false);
        chapterSelectHolder.SetActive(true);
        quitHolder.SetActive(false);
    }

    public void OptionsButtonClicked()
    {
        mainMenuHolder.SetActive(false);
        optionsHolder.SetActive(true);
        chapterSelectHolder.SetActive(false);
        quitHolder.SetActive(false);
    }

    public void BackButtonClicked()
    {
        mainMenuHolder.SetActive(true);
        optionsHolder.SetActive(false);
        chapterSelectHolder.SetActive(false);
        quitHolder.SetActive(false);
    }

    public void QuitButtonClicked()
    {
        // Guards against a second click starting another quit routine during the 2.5 s wait.
        if (_isQuitting)
        {
            return;
        }

        _isQuitting = true;
        StartCoroutine(QuitRoutine());
    }

    private IEnumerator QuitRoutine()
    {
        mainMenuHolder.SetActive(false);
        optionsHolder.SetActive(false);
        chapterSelectHolder.SetActive(false);
        quitHolder.SetActive(true);
        AudioController.Instance.MuteMusic();
        quitFart.Play();
        yield return new WaitForSeconds(2.5f);
        Application.Quit();

    }

    /// <summary>
    /// Slider changes apply live but are only stored by ApplyClicked, so leaving without it keeps
    /// the old saved value for the next launch.
    /// </summary>
    public void OnMasterVolumeSliderChanged()
    {
        shortFarts.Play();
        AudioController.Instance.SetMasterVolume(_masterVolumeSlider.value);
    }

    public void OnMusicVolumeSliderChanged()
    {
        // Unlike the other two sliders, music changes play no test sound.
        AudioController.Instance.SetMusicVolume(_musicVolumeSlider.value);
    }

    public void OnSFXVolumeSliderChanged()
    {
        shortFarts.Play();
        AudioController.Instance.SetSFXVolume(_sfxVolumeSlider.value);
    }

    public void FullReset()
    {
        // Clears every saved key, including chapter progress, after which Initialize rewrites
        // defaults and resets the sliders and unlocked chapter to them.
        PlayerPrefs.DeleteAll();
        Initialize();
    }

    private void Initialize()
    {
        // Defaults are written only for missing keys: master 0, music -20, SFX 0, last chapter 0.
        if (!PlayerPrefs.HasKey("MasterVolume"))
        {
            PlayerPrefs.SetFloat("MasterVolume", 0);
        }
        if (!PlayerPrefs.HasKey("MusicVolume"))
        {
            PlayerPrefs.SetFloat("MusicVolume", -20);
        }
        if (!PlayerPrefs.HasKey("SFXVolume"))
        {
            PlayerPrefs.SetFloat("SFXVolume", 0);
        }

        if (!PlayerPrefs.HasKey("LastChapterUnlocked"))
        {
            PlayerPrefs.SetInt("LastChapterUnlocked", 0);
            ChapterController.lastChapterUnlocked = 0;
        }

        _masterVolumeSlider.value = PlayerPrefs.GetFloat("MasterVolume");
        _musicVolumeSlider.value = PlayerPrefs.GetFloat("MusicVolume");
        _sfxVolumeSlider.value = PlayerPrefs.GetFloat("SFXVolume");

        AudioController.Instance.SetMasterVolume(PlayerPrefs.GetFloat("MasterVolume"));
        AudioController.Instance.SetMusicVolume(PlayerPrefs.GetFloat("MusicVolume"));
        AudioController.Instance.SetSFXVolume(PlayerPrefs.GetFloat("SFXVolume"));
        // Read before the panel refresh below so each panel sees the current unlocked chapter.
        ChapterController.lastChapterUnlocked = PlayerPrefs.GetInt("LastChapterUnlocked");

        foreach (var chapterPanel in chapterPanels)
        {
            chapterPanel.UpdateIcon();
        }
    }

    /// <summary>
    /// Values go to PlayerPrefs, under the keys Initialize reads on the next start.
    /// </summary>
    public void ApplyClicked()
    {
        PlayerPrefs.SetFloat("MasterVolume", _masterVolumeSlider.value);
        AudioController.Instance.SetMasterVolume(_masterVolumeSlider.value);
        
        PlayerPrefs.SetFloat("MusicVolume", _musicVolumeSlider.value);
        AudioController.Instance.SetMusicVolume(_musicVolumeSlider.value);
        
        PlayerPrefs.SetFloat("SFXVolume", _sfxVolumeSlider.value);
        AudioController.Instance.SetSFXVolume(_sfxVolumeSlider.value);
    }
}
