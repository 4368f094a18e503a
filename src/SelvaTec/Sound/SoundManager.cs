using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Sound
{
    /// <summary>
    /// Background music player. One stays across scenes (DontDestroyOnLoad); the next scene's copy removes itself.
    /// Plays only while CommonState.BGMState is on; a track already playing is not restarted.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public AudioSource lobbyBGM;
        public AudioSource gameBGM;

        static SoundManager _instance;
        public static SoundManager Instance {
            get {
                // A director's Awake may run before this Awake, so the scene is searched once.
                if (!_instance) _instance = FindObjectOfType<SoundManager>();
                return _instance;
            }
        }

        void Awake()
        {
            if (_instance && _instance != this) {
                Destroy(gameObject);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        #region BGM
        public void PlayLobbyBGM()
        {
            play(lobbyBGM, gameBGM);
        }

        public void PlayGameBGM()
        {
            play(gameBGM, lobbyBGM);
        }

        public void StopBGM()
        {
            lobbyBGM.Stop();
            gameBGM.Stop();
        }

        void play(AudioSource bgm, AudioSource other)
        {
            if (!CommonState.BGMState) return;
            other.Stop();
            if (!bgm.isPlaying) {
                bgm.loop = true;
                bgm.Play();
            }
        }
        #endregion
    }
}
