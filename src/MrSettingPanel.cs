/*
 * Lets the player toggle music and sound effects, with each check image mirroring the audio
 * manager's flag, and slides and fades the panel in and out. Start reads the current flags so the
 * images match saved settings, and each click flips the image and the flag together.
 */
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;



public class MrSettingPanel : MonoBehaviour {



    public Image bgImg;

    public RectTransform recttrans;

    public Button music;

    public Button sound;

    public Image musicImg;

    public Image soundImg;



    void Start() {

        music.onClick.AddListener(MusicBtnClick);

        sound.onClick.AddListener(AudioBtnClick);

        musicImg.enabled = MrAudioManager.Instance.IsMusic;

        soundImg.enabled = MrAudioManager.Instance.IsAudio;

        Debug.Log(MrAudioManager.Instance.IsMusic);

    }



    public void Display() {

        gameObject.SetActive(true);

        bgImg.color = new Color(0, 0, 0 ,0);

        // The background fades from transparent to 40% black while the panel slides up from -2700
        // over the same 0.3 s.
        bgImg.DOFade(0.4f, 0.3f);



        recttrans.anchoredPosition = new Vector2(0, -2700);

        recttrans.DOAnchorPosY(0, 0.3f);

    }



    public void InDisplay() {



        bgImg.DOFade(0f, 0.3f);



        // Deactivation waits for the slide-out to finish, so the exit animation is visible.
        recttrans.DOAnchorPosY(-2700, 0.3f).OnComplete(() =>

        {

            gameObject.SetActive(false);

        });

    }



    public void MusicBtnClick() {

        // The image state is the source of truth for the toggle; the manager flag is set to match
        // it.
        if (musicImg.enabled) { 

            musicImg.enabled = false;

            MrAudioManager.Instance.IsMusic = false;

        }

        else {

            musicImg.enabled = true;

            MrAudioManager.Instance.IsMusic = true;
        }

        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
    }

    public void AudioBtnClick() {

        if (soundImg.enabled) {

            soundImg.enabled = false;

            MrAudioManager.Instance.IsAudio = false;

        } else {

            soundImg.enabled = true;

            MrAudioManager.Instance.IsAudio = true;

        }

        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
    }



    public void CloseBtnClick() {

        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        InDisplay();

    }

}
