/*
 * Plays looping background music and one-shot button and page sounds through two AudioSources that
 * Awake adds to UI Root. Awake also registers the manager in TPCommonManager.s_audioManager for
 * the other screens. Clips load from Resources/Sounds by name, and the music clip's name is read
 * from TPCommonManager.s_bgMusicPath on each PlayBackgroudMusic call.
 */
using UnityEngine;

/// <summary>
/// Background music and button and page sounds on UI Root. The settings screen stores 1 for off
/// and -1, the default, for on.
/// </summary>
public class TPAudioManager : MonoBehaviour
{
    private AudioSource m_bgSource;
    private AudioSource m_voiceSource;

    void Awake()
    {
        TPCommonManager.s_audioManager = this;
        m_bgSource = gameObject.AddComponent<AudioSource>();
        m_bgSource.loop = true;
        m_voiceSource = gameObject.AddComponent<AudioSource>();
    }

    void Start()
    {
        PlayBackgroudMusic();
    }

    public void PlayBackgroudMusic()
    {
        // Only a stored 1 turns music off; any other value, including a missing key, plays it.
        if (PlayerPrefs.GetInt("musicCotrol", -1) == 1)
        {
            m_bgSource.Stop();
            return;
        }
        m_bgSource.clip = OnLoadClip(TPCommonManager.s_bgMusicPath);
        m_bgSource.Play();
    }

    public void PlayingInputBtnAudio()
    {
        OnPlayVoice("Button");
    }

    public void PlayingPageAudio()
    {
        OnPlayVoice("Page");
    }

    private void OnPlayVoice(string name)
    {
        if (PlayerPrefs.GetInt("voiceCotrol", -1) != 1)
        {
            m_voiceSource.PlayOneShot(OnLoadClip(name));
        }
    }

    private AudioClip OnLoadClip(string name)
    {
        return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
    }
}
