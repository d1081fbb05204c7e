using System.Collections;
using com.SollaTo.Collections.Generic;
using UnityEngine;

namespace com.SollaTo {
    public class SimpleMusicPlayer : MonoBehaviour {

        public AudioSource audioSource;
        public AudioClip[] clips;

        private bool isPaused = false;
        public bool playOnStart = true;

        protected virtual void Start()
        {
            audioSource.loop = false;
            if (playOnStart)
                Play();
        }

        [ContextMenu("Play")]
        public virtual void Play()
        {
            if (clips.Length <= 0) {
                Debug.LogWarning("No audio clips, won't play.");
                return;
            }

            if (!isPaused)
                audioSource.clip = clips[0];
            audioSource.Play();
            StartCoroutine("PlayForever");

            isPaused = false;
        }

        [ContextMenu("Stop")]
        public virtual void Stop()
        {
            audioSource.Stop();
            StopCoroutine("PlayForever");

            isPaused = false;
        }

        [ContextMenu("Pause")]
        public virtual void Pause()
        {
            isPaused = true;
            audioSource.Pause();
            StopCoroutine("PlayForever");
        }

        protected IEnumerator PlayForever()
        {
            while (true) {
                if (!audioSource.isPlaying) {
                    audioSource.clip = ListUtil.NextOrLoop(audioSource.clip, clips);
                    audioSource.Play();
                }
                yield return new WaitForSeconds(0.01f);
            }
        }

    }
}
