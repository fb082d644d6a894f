/*
 * Plays sequin flip sounds through SoundPlayer on two independent channels, each with its own
 * clips, cooldown and enable flag. A play call on an open channel plays a random or chosen clip
 * and closes the channel. Update reopens it once delayTime or delayTime2 has passed, and calls in
 * between are dropped.
 */
using UnityEngine;

public class SequinsSoundController : MonoBehaviour {

    public static SequinsSoundController Instance;

    public bool dntDestroyOnLoad;
    public AudioClip[] sequinsSounds;
    public AudioClip[] sequins2Sounds;
    private SoundPlayer sp;

    public bool useDelay = true;
    public float delayTime = 0.1f;
    public float delayTime2 = 0.05f;
    public bool use1Side = true;
    public bool use2Side = true;
    private bool canPlaySound = true;
    private bool canPlaySound2 = true;

    private float delayTimer, delayTimer2;

    void Awake()
    {
        if (Application.isPlaying)
        {
            // Keeps the first persistent instance; later copies destroy themselves.
            if (dntDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
                if (Instance != null)
                    Destroy(gameObject);
                else
                    Instance = this;
            }
            else
                Instance = this;
        }
    }

    void Start () {
        sp = SoundPlayer.Instance;
	}

    void Update()
    {
        UpdateDelayTimer();
    }

    void UpdateDelayTimer()
    {
        if (!canPlaySound)
        {
            delayTimer += Time.deltaTime;
            // With delayTime 0.1 at 60 fps, the channel reopens after about six frames.
            if (delayTimer >= delayTime)
            {
                delayTimer = 0;
                canPlaySound = true;
            }
        }

        if (!canPlaySound2)
        {
            delayTimer2 += Time.deltaTime;
            if (delayTimer2 >= delayTime2)
            {
                delayTimer2 = 0;
                canPlaySound2 = true;
            }
        }
    }

    public void PlaySequinSound(int soundIndex = -1, float volume = 1f)
    {
        if (use1Side && canPlaySound)
        {
            // -1 picks a random clip; the integer Range excludes its maximum, so every index is
            // valid.
            if (soundIndex == -1)
                sp.PlaySound(sequinsSounds[Random.Range(0, sequinsSounds.Length)], volume);
            else
                sp.PlaySound(sequinsSounds[soundIndex], volume);

            canPlaySound = false;
        }
    }

    public void PlaySequin2Sound(int soundIndex = -1, float volume = 1f)
    {
        if (use2Side && canPlaySound2)
        {
            if (soundIndex == -1)
                sp.PlaySound(sequins2Sounds[Random.Range(0, sequins2Sounds.Length)], volume);
            else
                sp.PlaySound(sequins2Sounds[soundIndex], volume);

            canPlaySound2 = false;
        }
    }
}
