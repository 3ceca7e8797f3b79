/*
 * Pop-up activity that closes itself once every listed zone is finished. Setting zoneFinish
 * requests one check on the next Update; if the check passes, particles play, the pop-up waits
 * timeToFinishAfterParticles and then calls Close. PrefabDone forwards to the main zone controller
 * so it can spawn the tool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PharmacyPopUpActivityBase : PopupActivity
{
    public bool zoneFinish;
	public PharmacyMainZoneController controller;
	public float timeToFinishAfterParticles;
    public List<ActionZone> zones = new List<ActionZone>();

    public void Update()
    {
        if(zoneFinish)
        {
            if (CheckZones())
            {
                ClosePopUp();
            }
            zoneFinish = false;
        }
    }

    /// <summary>
    /// An empty zones list counts as finished.
    /// </summary>
    public bool CheckZones()
    {
        for (int i = 0; i < zones.Count; i++)
        {
            if (!zones[i].isFinished)
            {
                return false;
            }
        }

        return true;
    }

    public void ClosePopUp()
    {
        StartCoroutine("_ClosePopUp");
    }

    public IEnumerator _ClosePopUp()
    {
        GetComponent<ParticlesController>().Play();
        yield return new WaitForSeconds(timeToFinishAfterParticles);
        Close();
    }

	public void PrefabDone()
	{
		controller.prefabDone();
	}

    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
}
