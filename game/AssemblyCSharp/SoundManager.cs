using UnityEngine;

namespace AssemblyCSharp
{
    //Sounds of one engine: engine sound by speed, horn, bell and breaks, lower inside the cab
    public class SoundManager : MonoBehaviour
    {
        public AudioSource MyAudioSource;
        public AudioClip IdleSound, LowSound, MediumSound, FastSound;
        public AudioClip HornSound, BellSound, BreakSound;
        public float Volume = 1f;
        public float MuffledVolume = 0.4f;
        private bool IsMuffled;

        //Inside the cab the engine sounds muffled
        public bool Muffled
        {
            get { return IsMuffled; }
            set
            {
                IsMuffled = value;
                MyAudioSource.volume = IsMuffled ? MuffledVolume : Volume;
            }
        }

        //Idle when stopped, then low, medium or fast by the share of the top speed
        public void PlayEngineSound(float Speed, float TopSpeed)
        {
            float Share = TopSpeed > 0 ? Mathf.Abs(Speed) / TopSpeed : 1f;
            AudioClip Sound = FastSound;
            if (Speed == 0)
                Sound = IdleSound;
            else if (Share < 0.34f)
                Sound = LowSound;
            else if (Share < 0.67f)
                Sound = MediumSound;

            if (MyAudioSource.clip != Sound || !MyAudioSource.isPlaying)
            {
                MyAudioSource.clip = Sound;
                MyAudioSource.volume = IsMuffled ? MuffledVolume : Volume;
                MyAudioSource.Play();
            }
        }

        public void PlayHorn()
        {
            MyAudioSource.PlayOneShot(HornSound, Volume);
        }

        public void PlayBell()
        {
            MyAudioSource.PlayOneShot(BellSound, Volume);
        }

        public void PlayBreaks()
        {
            MyAudioSource.PlayOneShot(BreakSound, Volume);
        }
    }
}
