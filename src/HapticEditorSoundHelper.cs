/*
 * Plays one audio clip at varying pitch and volume as an audible cue for each kind of haptic
 * event, and does so only in the editor; outside it the object destroys itself. Awake keeps the
 * object alive across scene loads and stores it as the static instance that every call uses.
 * Higher pitch marks a lighter impact. Success, Failure and Warning each add two more plays,
 * scheduled with DOTween delayed calls.
 */
using DG;
using DG.Tweening;
using UnityEngine;

public class HapticEditorSoundHelper : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip clip;
    static HapticEditorSoundHelper instance;

    private void Awake()
    {
        if (Application.isEditor == false)
        {
            Destroy(gameObject);
            return;
        }

        // Keeping the object across scene loads means the static instance stays valid after a
        // level change, so calls from any scene reach the same audio source.
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    public static void HeavyImpact()
    {
        if (Application.isEditor && !instance) return;
        instance.audioSource.pitch = 1f;
        instance.audioSource.PlayOneShot(instance.clip, 1f);
    }
    public static void MediumImpact()
    {
        if (Application.isEditor && !instance) return;
        instance.audioSource.pitch = 1.5f;
        instance.audioSource.PlayOneShot(instance.clip, 1f);
    }
    public static void LightImpact()
    {
        if (Application.isEditor && !instance) return;
        instance.audioSource.pitch = 2f;
        instance.audioSource.PlayOneShot(instance.clip, 1f);
    }
    public static void Selection()
    {
        if (Application.isEditor && !instance) return;
        instance.audioSource.pitch = 3f;
        instance.audioSource.PlayOneShot(instance.clip, 0.5f);
    }

    public static void Success()
    {
        if (Application.isEditor && !instance) return;
        instance.audioSource.pitch = 1f;
        instance.audioSource.PlayOneShot(instance.clip, 1f);

        // Success plays pitch 1 now, then pitch 1 again at 0.2 s and pitch 1.5 at 0.4 s, which
        // gives a rising three-note pattern.
        for (int i = 0; i < 2; i++)
        {
            // The loop variable is copied so that each delayed closure keeps its own value instead
            // of sharing the counter.
            int index = i;
            DOVirtual.DelayedCall(0.2f + 0.2f * i, ()=>        
            {
                instance.audioSource.pitch = 1f +index*0.5f;
                instance.audioSource.PlayOneShot(instance.clip, 1f);
            });
        }
    }

    public static void Failure()
    {
        if (Application.isEditor && !instance) return;
        instance.audioSource.pitch = 3f;
        instance.audioSource.PlayOneShot(instance.clip, 1f);

        // Failure falls in pitch: 3 now, 3 again at 0.1 s, then 2.5 at 0.2 s.
        for (int i = 0; i < 2; i++)
        {
            int index = i;
            DOVirtual.DelayedCall(0.1f + 0.1f * i, () =>
            {
                instance.audioSource.pitch = 3f - index*0.5f;
                instance.audioSource.PlayOneShot(instance.clip, 1f);
            });    
        }
    }

    public static void Warning()
    {
        if (Application.isEditor && !instance) return;
        instance.audioSource.pitch = 1f;
        instance.audioSource.PlayOneShot(instance.clip, 0.25f);

        // Warning plays pitch 1 now, pitch 1 at 0.1 s and pitch 2 at 0.2 s, all at quarter volume,
        // since index % 2 gives 0 and then 1.
        for (int i = 0; i < 2; i++)
        {
            int index = i;
            DOVirtual.DelayedCall(0.1f + 0.1f * i, () =>
            {
                instance.audioSource.pitch = (1+index%2);
                instance.audioSource.PlayOneShot(instance.clip, 0.25f);
            });
        }
    }

    
}
