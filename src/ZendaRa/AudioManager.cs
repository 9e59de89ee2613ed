/*
 * Plays sounds by name from Resources/Sound through one AudioSource. The first read of Instance
 * makes a GameObject that is kept across scene loads. AddComponent runs Awake at once, so the
 * source exists before any PlayTone call.
 */
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Plays the game's sounds (Resources/Sound/&lt;name&gt;) through one AudioSource kept across scenes.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager instance;
        private AudioSource audioSource;

        public static AudioManager Instance
        {
            get
            {
                // Unity's overloaded == also counts a destroyed manager as null, so a new one is
                // made in that case.
                if (instance == null)
                {
                    var go = new GameObject("AudioManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<AudioManager>();
                }
                return instance;
            }
        }

        void Awake()
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        public void PlayTone(string name)
        {
            audioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
        }
    }
}
