using System;
using UnityEngine;

/// <summary>
/// One area of the face or body: its painters and setters show the make-up applied to it. It passes
/// on their painting events and reports completion to the MakeUpManager above it.
/// </summary>
public class MakeUpZone : MonoBehaviour
{
	public MakeUpZoneType type;

	public event Action OnTexturePaintersInitPaiting;
	public event Action OnTexturePaintersFinishPaiting;
	public event Action OnTexturePaintersInitErasing;
	public event Action OnRunZone;
	public event Action<MakeUpZone> OnCompleted;

	void Awake()
	{
		foreach (TexturePainter painter in GetPainterComponets())
		{
			painter.OnInitPainting += PainterInitPainting;
			painter.OnFinishPainting += PainterFinishPainting;
			painter.OnInitErasing += PainterInitErasing;
			painter.OnCompleted += Completed;
		}
		foreach (TextureSetter setter in GetSetterComponets())
		{
			setter.OnCompleted += SetterCompleted;
		}
	}

	void PainterInitPainting()
	{
		Raise(OnTexturePaintersInitPaiting);
	}

	void PainterFinishPainting()
	{
		Raise(OnTexturePaintersFinishPaiting);
	}

	void PainterInitErasing()
	{
		Raise(OnTexturePaintersInitErasing);
	}

	void SetterCompleted(TextureSetter setter)
	{
		Completed();
	}

	public TexturePainter[] GetPainterComponets()
	{
		return GetComponentsInChildren<TexturePainter>(true);
	}

	public TextureSetter[] GetSetterComponets()
	{
		return GetComponentsInChildren<TextureSetter>(true);
	}

	public MonoBehaviour[] GetAllComponents()
	{
		TexturePainter[] painters = GetPainterComponets();
		TextureSetter[] setters = GetSetterComponets();
		MonoBehaviour[] all = new MonoBehaviour[painters.Length + setters.Length];
		painters.CopyTo(all, 0);
		setters.CopyTo(all, painters.Length);
		return all;
	}

	// Shows one component asset on the painter or setter with its id; a given material replaces the asset's.
	public void Apply(MakeUpComponentToolConfig config, Material material)
	{
		Material m = material != null ? material : config.material;
		foreach (TexturePainter painter in GetPainterComponets())
		{
			if (painter.id != config.makeUpComponentId)
				continue;
			if (type == MakeUpZoneType.TEXTURE_PAINTER_WITH_PAINT_WHEN_APPLY)
				painter.PaintAll(config.sourceTexture, m);
			else
				painter.ChangeTexture(config.sourceTexture, m);
		}
		foreach (TextureSetter setter in GetSetterComponets())
		{
			if (setter.id == config.makeUpComponentId)
				setter.ChangeSprite(config.sprite, m);
		}
	}

	// The zone becomes the one the tool works on: its painters take strokes.
	public void Run()
	{
		enabled = true;
		foreach (TexturePainter painter in GetPainterComponets())
		{
			painter.Activate();
		}
		Raise(OnRunZone);
	}

	public void Stop()
	{
		enabled = false;
		foreach (TexturePainter painter in GetPainterComponets())
		{
			painter.Deactivate();
		}
	}

	public void Clean()
	{
		foreach (TexturePainter painter in GetPainterComponets())
		{
			painter.Clean();
		}
		foreach (TextureSetter setter in GetSetterComponets())
		{
			setter.Clean();
		}
	}

	public void SetDebugMode(bool debugMode)
	{
		foreach (TexturePainter painter in GetPainterComponets())
		{
			painter.debugMode = debugMode;
		}
	}

	public void SetEraseMode(bool eraseMode)
	{
		foreach (TexturePainter painter in GetPainterComponets())
		{
			painter.debugEraseColor = eraseMode;
		}
	}

	void Completed()
	{
		if (OnCompleted != null)
			OnCompleted(this);
	}

	void Raise(Action action)
	{
		if (action != null)
			action();
	}
}
