/*
 * Plays engine sound as looping layers, one per clip, each audible only inside its own rpm band.
 * Awake builds a child AudioSource and low-pass filter per clip, plus an optional idle source,
 * then starts them. start and stop later toggle all of them, using the first layer as the playing
 * indicator. Each frame proccessSound reads the public rpm field and sets every layer's volume,
 * pitch and filter state from it.
 */
using UnityEngine;

public class CarSoundFx : MonoBehaviour
{
    public AudioClip[] audioClips;

    public AudioClip idleClip;

    /// <summary>
    /// Per layer, x is the lowest rpm (inclusive) and y the highest (exclusive) at which that layer
    /// sounds; indexed alongside audioClips.
    /// </summary>
    public Vector2 [] rpms;
    /// <summary>
    /// Per layer, x is where fade-in ends and y is where fade-out begins; between them the layer
    /// plays at full volume.
    /// </summary>
    public Vector2[] fadeValues;

    public float rpm;
    public float load;

    public AudioSource [] audioSources;
    public AudioLowPassFilter [] audioFilters;

    public float volume = 1f;
    public float pitchCoef = 1.25f;
    public int idleMaxRpm = 1000;

    AudioSource idleAudioSource;

    /// <summary>
    /// start and stop check only this layer's isPlaying, so a repeated start or stop call does
    /// nothing.
    /// </summary>
    AudioSource firstAudio;

    private int fadeValue = 1500;

	void Awake ()
    {
        generateAudioSources();

        start();
    }

    /// <summary>
    /// Each clip gets its own child object holding a silent looping source and a disabled 2500 Hz
    /// low-pass filter; volume stays 0 until proccessSound raises it.
    /// </summary>
    void generateAudioSources()
    {
        audioSources = new AudioSource[audioClips.Length];
        audioFilters = new AudioLowPassFilter[audioClips.Length];
        for (int i = 0; i < audioSources.Length; i++)
        {
            
            GameObject g = new GameObject("audio" + i);
            g.transform.parent = gameObject.transform;

            audioSources[i] = g.AddComponent<AudioSource>();

            audioSources[i].clip = audioClips[i];
            audioSources[i].loop = true;
            audioSources[i].playOnAwake = false;
            audioSources[i].dopplerLevel = 0;
            audioSources[i].volume = 0;
            audioSources[i].minDistance = 20;

            if (i == 0)
            {
                firstAudio = audioSources[i];
            }

            audioFilters[i] = g.AddComponent<AudioLowPassFilter>();
            audioFilters[i].cutoffFrequency = 2500;
            audioFilters[i].enabled = false;
        }

        // The idle source sits on this object itself and, unlike the layers, keeps doppler on.
        if (idleClip)
        {
            idleAudioSource = gameObject.AddComponent<AudioSource>();
            idleAudioSource.clip = idleClip;

            idleAudioSource.loop = true;
            idleAudioSource.playOnAwake = false;
            idleAudioSource.dopplerLevel = 1;
            idleAudioSource.volume = 0;
            idleAudioSource.minDistance = 20;
        }
    }

    public void start()
    {
        if(!firstAudio.isPlaying)
        {
            for (int i = 0; i < audioSources.Length; i++)
            {
                if (audioClips[i] != null)
                {
                    audioSources[i].Play();
                }
            }

            if (idleAudioSource)
            {
                idleAudioSource.Play();
            }
        }
    }

    public void stop()
    {
        if(firstAudio.isPlaying)
        {
            for (int i = 0; i < audioSources.Length; i++)
            {
                if (audioClips[i] != null)
                {
                    audioSources[i].Stop();
                }
            }

            if (idleAudioSource)
            {
                idleAudioSource.Stop();
            }
        }
    }

    void Update ()
    {
        proccessSound();
    }

    void proccessSound()
    {
        if (idleClip)
        {
            if (rpm < idleMaxRpm)
            {
                idleAudioSource.volume = volume * 0.5f;
            }
            else
            {
                idleAudioSource.volume = 0;
            }
        }

        for (int i = 0; i < audioSources.Length; i++)
        {
            AudioSource layerSource = audioSources[i];
            if (GameData.CURRENT_CAMERA_POSITON == 1)
            {
                audioFilters[i].enabled = true;
            }
            else
            {
                audioFilters[i].enabled = false;
            }

            // Example: band (1000, 3000) with fades (1500, 2500) at rpm 1250 gives 250 over 500, a
            // ratio of 0.5 and a curve value of about 0.81.
            if (rpm >= rpms[i].x && rpm < rpms[i].y)
            {
                layerSource.volume = volume;

                if (rpm < fadeValues[i].x)
                {
                    float maxVal = fadeValues[i].x - rpms[i].x;
                    float curVal = rpm - rpms[i].x;

                    layerSource.volume = getCurved(curVal / maxVal) * volume;
                }
                else if (rpm > fadeValues[i].y)
                {
                    // Fade-out mirrors fade-in by measuring the distance to the upper bound, so
                    // volume falls to 0 at rpms[i].y.
                    float maxVal = rpms[i].y - fadeValues[i].y;
                    float curVal = rpms[i].y - rpm;

                    layerSource.volume = getCurved(curVal / maxVal) * volume;
                }

                // Pitch follows rpm relative to the top of the last band: rpm 3500, top 7000 and
                // coef 1.25 give 0.625.
                layerSource.pitch = (rpm / rpms[rpms.Length - 1].y) * pitchCoef;
                // volume is applied again here, so the layer ends at curve times volume squared.
                layerSource.volume *= volume;
            }
            else
            {
                layerSource.volume = 0;

            }
        }
    }

    /// <summary>
    /// Clamped quadratic: 0 maps to 0, 0.5 to about 0.81 and 1 to about 0.995, so fades rise fast
    /// and then flatten.
    /// </summary>
    float getCurved(float val)
    {
        return Mathf.Clamp(-1.2431f * (val * val) + 2.2394f * val - 0.0012f, 0f, 1f);
    }
}
