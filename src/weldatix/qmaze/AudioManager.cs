/*
 * Plays one-shot sound effects and a looping background track through two AudioSources, each gated
 * by its own switch. Start reads the saved music setting and refreshes the setting panel's music
 * button, so GameManager.gameManagerInstace and its settingPanel must exist by then. The music
 * switch takes effect only on the next PlayBgMusic call.
 */
using UnityEngine;

namespace weldatix.qmaze
{
    //音效管理类
    public class AudioManager : MonoBehaviour
    {
        //是否打开音效
        public bool isAudioOn = true;
        //是否打开音乐
        public bool isMusicOn = true;

        //音效播放器
        public AudioSource audioSource;
        //背景音乐播放器
        public AudioSource musicSource;

        public AudioClip buttonClip;
        public AudioClip passClip;
        public AudioClip loseClip;
        public AudioClip gameStartClip;
        public AudioClip bgMusicClip;

        void Start()
        {
            isMusicOn = CommonDefine.IsOpenMusic();
            GameManager.gameManagerInstace.settingPanel.RefreshMusicButtonShow();
        }

        public void PlaybuttonAudio() { PlayAudio(buttonClip); }
        public void PlayPassAudio() { PlayAudio(passClip); }
        public void PlayLoseAudio() { PlayAudio(loseClip); }
        public void PlayGameStartAudio() { PlayAudio(gameStartClip); }

        void PlayAudio(AudioClip clip)
        {
            // Turning isAudioOn off blocks new effects but leaves any already playing.
            if (isAudioOn)
            {
                audioSource.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// 背景音乐：打开时循环播放，关闭时停止
        /// </summary>
        public void PlayBgMusic()
        {
            if (!isMusicOn)
            {
                musicSource.Stop();
            }
            else if (!musicSource.isPlaying)
            {
                musicSource.clip = bgMusicClip;
                musicSource.loop = true;
                musicSource.Play();
            }
        }
    }
}
