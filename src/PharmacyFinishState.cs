/*
 * Final state whose entry does nothing, skipping the base scroll rebuild.
 */
using UnityEngine;

public class PharmacyFinishState : PharmacyBaseState
{
	public override void InitState()
	{
	}
}
