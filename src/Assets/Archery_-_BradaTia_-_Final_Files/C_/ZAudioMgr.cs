using UnityEngine;

public class ZAudioMgr : ZSingleton<ZAudioMgr>
{
    private AudioSource m_audioSource;

    void Awake()
    {
        m_audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySFX(AudioClip clip)
    {
        m_audioSource.PlayOneShot(clip);
    }
}
