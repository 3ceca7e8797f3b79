using UnityEngine;

/// <summary>
/// A scene's own AudioGroup of looped music layers: AddLayer brings in the next layer in step with the first, RemoveLayer
/// takes out the last one. While it lives it is a private group of the AudioManager, under its object's name.
/// </summary>
public class AudioGroupLayered : AudioGroup
{
	public AudioClip[] layers = new AudioClip[0];

	private AudioSource[] _layerSources;
	private int _activeLayers;
	private bool _registered;

	void Awake()
	{
		InitializeAudioGroup(new AudioGroupConfig(name));

		_layerSources = new AudioSource[layers.Length];
		for (int i = 0; i < layers.Length; i++)
		{
			GameObject go = new GameObject("Layer_" + i);
			go.transform.SetParent(transform);
			_layerSources[i] = go.AddComponent<AudioSource>();
		}
	}

	// registered on Start, once every object of the scene, the AudioManager too, has woken
	void Start()
	{
		AudioManager.Instance.RegisterPrivateAudioGroup(this);
		_registered = true;

		// the first layer plays from the start
		if (_activeLayers == 0)
		{
			AddLayer();
		}
	}

	void OnDestroy()
	{
		if (_registered && AudioManager.exists && AudioManager.Instance != null)
		{
			AudioManager.Instance.UnRegisterPrivateAudioGroup(this);
		}
	}

	public void AddLayer()
	{
		if (_activeLayers >= layers.Length)
		{
			return;
		}

		AudioSource source = PlayCustomSound(layers[_activeLayers], 1, 1, true, _layerSources[_activeLayers]);
		if (source != null && _activeLayers > 0)
		{
			source.time = _layerSources[0].time;
		}
		_activeLayers++;
	}

	public void RemoveLayer()
	{
		if (_activeLayers == 0)
		{
			return;
		}

		_activeLayers--;
		_layerSources[_activeLayers].Stop();
		RemoveCustomSound(_layerSources[_activeLayers].gameObject);
	}
}
