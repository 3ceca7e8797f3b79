/*
 * Drop zone for one puppet. It reads the garment config from a dropped object, forwards it with
 * this zone's puppetId to the main action zone, then plays its particles.
 */
using UnityEngine;

public class GarmentActionZone : ActionZoneCollision
{
	[RedNull]
	public DressupMainActionZone mainActionZone;

	[RedNull]
	public ParticlesController particles;

	[RedNull]
	public string puppetId = string.Empty;

	public override void Start()
	{
		base.Start();

		if (mainActionZone == null)
		{
			// If no main zone can be found, this GameObject is deactivated, so no drops are
			// handled.
			mainActionZone = FindObjectOfType<DressupMainActionZone>();

			if (mainActionZone == null)
			{
				Debug.LogWarning("[GarmentActionZone] Start no DressUpMainActionZone in Scene");
				gameObject.SetActive(false);
				return;
			}
			else
			{
				Debug.LogWarning("[GarmentActionZone] DressUpMainActionZone found using GameObject.FindObjectOfType");
			}
		}
	}

	public override void DoActionWithActionObject (ActionObject actionObject)
	{
		DataToolConfigStatic data = actionObject.GetComponent<DataToolConfigStatic>();
		
		if (data == null)
		{
			Debug.LogWarning(string.Format("[DressupMainController] actionObject {0} has no data",
			                               actionObject.gameObject.name));
			return;
		}

		GarmentConfigStatic garmentConfig = data.toolConfigStatic as GarmentConfigStatic;
		
		if (garmentConfig == null)
		{
			Debug.LogWarning(string.Format("[DressupMainController] actionObject {0} has no Wardrobe valid data",
			                               actionObject.gameObject.name));
			return;
		}

		// puppetId must match one of the main zone's puppets, or the garment is ignored there; the
		// particles below play either way.
		mainActionZone.SetupGarment(puppetId, garmentConfig);

		if(particles != null)
		{
			particles.Play();
		}
	}
}
