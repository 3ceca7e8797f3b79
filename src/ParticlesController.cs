/*
 * Plays, stops and pauses a particle system that it looks up when needed, in this order: the
 * assigned system, a system on this object, or a system instantiated from a prefab. An
 * instantiated prefab is parented under the placeholder, or under this transform, at the given
 * offset. Each public action first runs SetupParticles, which sets the _ready flag, and then acts
 * only when a system was found. When the instantiated prefab contains a PlayAudioId, Play also
 * plays that audio.
 */
using UnityEngine;

public class ParticlesController : CustomMono
{
    [RedNull]
    public ParticleSystem particles;
    [Tooltip("If particles system is not setted and no particles system in this lets instantiate a Prefab with a particle system")]
    public GameObject particlesPrefab;
    public Transform particlesPlaceholder;

    [Debug, Disable]
    public PlayAudioId playAudioId;

    public bool instantiateOnStart = false;
    public Vector3 offset = Vector3.zero;

    public bool playOnStart = true;

    void Start()
    {
        if (playOnStart)
        {
            Play();
        }

        // Play already runs SetupParticles, so when playOnStart is set this call finds the system
        // already in place.
        if (instantiateOnStart)
        {
            SetupParticles();
        }
    }

    protected virtual void SetupParticles()
    {
        _ready = true;

        if (particles == null)
        {
            particles = GetComponent<ParticleSystem>();
        }

        // A prefab is instantiated only while particles is null, so after one prefab with a system
        // has been created, later calls reuse it instead of creating another.
        if (particles == null && particlesPrefab != null)
        {
            InstantiateParticlesPrefab();
        }

        if (particles == null)
        {
            _ready = false;
        }
    }

    protected virtual void InstantiateParticlesPrefab()
    {
        GameObject instance = (GameObject)Instantiate(particlesPrefab);
        if (instance != null)
        {
            particles = instance.GetComponentInChildren<ParticleSystem>();

            if (particles == null)
            {
                Debug.LogWarning(string.Format("[ParticlesController] No particles in prefab {0}", particlesPrefab.name));
                // A prefab without a particle system is destroyed at once, which leaves particles
                // null so that _ready ends up false.
                Destroy(instance);
            }
            else
            {
                if (particlesPlaceholder == null)
                    instance.transform.SetParent(_transform, false);
                else
                    instance.transform.SetParent(particlesPlaceholder, false);

                instance.transform.localPosition = offset;

                playAudioId = instance.GetComponentInChildren<PlayAudioId>();
                if (playAudioId == null)
                {
                    Debug.LogWarning(string.Format("[ParticlesController] No PlayAudioId in prefab {0}", particlesPrefab.name));
                }
            }
        }
    }

    public virtual void SetParticles(ParticleSystem p)
    {
        particles = p;
    }

    public void PlayParticles()
    {
        Play();
    }

    public virtual void Play()
    {
        SetupParticles();
        if (_ready)
        {
            particles.Play();

            if (playAudioId != null)
                playAudioId.PlayAudio();
        }
    }

    public virtual void Stop()
    {
        SetupParticles();
        if (_ready)
        {
            if (!particles.isStopped)
                particles.Stop();
        }
    }

    public virtual void Pause()
    {
        SetupParticles();
        if (_ready)
        {
            if (!particles.isPaused)
                particles.Pause();
        }
    }
}
