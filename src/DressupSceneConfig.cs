/*
 * Holds the default girl, the default wardrobes for both puppets, and the wardrobe list shown in
 * the scroll with its preferred start index.
 */
using System.Collections.Generic;
using UnityEngine;

public class DressupSceneConfig : CustomMono
{
	[RedNull]
	public GirlConfigStatic defaultGirl;

	[RedNull]
	public WardrobeConfigStatic defaultWardrobeMommy;

	[RedNull]
	public WardrobeConfigStatic defaultWardrobeBaby;

	public int defaultScrollWardrobeIndex;

	public List<WardrobeConfigStatic> wardrobesConfig;

	/// <summary>
	/// Index 0 and out-of-range values both give 0; index 7 with 3 wardrobes returns 0.
	/// </summary>
	public int GetDefaultScrollWardrobeIndex()
	{
		if (defaultScrollWardrobeIndex > 0 && defaultScrollWardrobeIndex < wardrobesConfig.Count)
			return defaultScrollWardrobeIndex;

		return 0;
	}

	public WardrobeConfigStatic GetDefaultScrollWardrobe()
	{
		if (defaultScrollWardrobeIndex > 0 && defaultScrollWardrobeIndex < wardrobesConfig.Count)
			return wardrobesConfig[defaultScrollWardrobeIndex];

		// Needs at least one entry in wardrobesConfig.
		return wardrobesConfig[0];
	}

	void OnDestroy()
	{

	}
}
