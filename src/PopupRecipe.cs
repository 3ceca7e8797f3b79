using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupRecipe : PopupActivity 
{
	private const string ANIM_WIN = "Win";

	/// <summary>
	/// Blender zone receiving the recipe ingredients
	/// </summary>
	/// 
	[RedNull]
	public ActionZoneBlender blenderZone;

	[RedNull]
	public Image[] recipeImages;

	//The ingredien data are all stored here
	[RedNull]
	public IngredientAsset[] ingredients;

	//Allow Recipe Ingredients can duplicate, but still blender can only blend one at a time
	public bool allowDupIngredients = false;

	[Header("Animator to Control Win Animation (State should be named 'Win')")]
	[RedNull]
	public Animator winAnimator;

	public ParticlesController winParticles;

	public PlayAudioId winPlayAudio;

	private Coroutine _winAnimCor = null;

	//Internal initglization but fast loockup dictionary
	private bool _initialized = false;
	private Dictionary<ActionObjectType, IngredientAsset> _ingredientDict;

	public int recipeIngredientCount = 3;

	[Header("After Animation Play winParticles, wait closeDelay seconds and Close")]
	public float closeDelay = 2f;

	#region Monobehaviour

	/// <summary>
	/// Rebuilt on every enable so changes to the ingredients array take effect, then a new random
	/// recipe is drawn.
	/// </summary>
	protected void OnEnable()
	{
		InitializeInternalData (true);

		//set this before other dlgs are opened
		SetupRecipe ();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();

		// Assumes OnEnable ran at least once; otherwise the dictionary is null here.
		_ingredientDict.Clear ();
		_ingredientDict = null;

		if (_winAnimCor != null) 
		{
			StopCoroutine (_winAnimCor);
			_winAnimCor = null;
		}
	}

	protected void Update()
	{
		
	}
	#endregion

	/// <summary>
	/// Initiate internal dictionary
	/// </summary>
	public void InitializeInternalData(bool force)
	{
		if (_initialized == false || force) 
		{
			_ingredientDict = new Dictionary<ActionObjectType, IngredientAsset> ();

			for (int i = 0; i < ingredients.Length; i++) 
			{
				// Add throws if two ingredients share an ActionObjectType.
				_ingredientDict.Add (ingredients [i].actionObjectType, ingredients [i]);
			}

			_initialized = true;
		}
	}

	#region Puzzle [  ]

	// Call when dragging finished [ need to be assign to event ]
	public virtual void DoCheckCompletion()
	{
		// Without a blender zone the recipe can never finish.
		finished = false;

		if (blenderZone != null) 
		{
			finished = blenderZone.isFinished;
		}

		if (finished) 
		{
			DoCompletionSequence ();
		}
	}

	public virtual IngredientAsset GetIngredient(ActionObjectType type)
	{
		// Builds the dictionary lazily if called before OnEnable.
		InitializeInternalData (false);

		if (_ingredientDict.ContainsKey(type))
		{
			return _ingredientDict [type];
		}
		return null;
	}

	protected void SetupRecipe()
	{
		IngredientAsset[] recipe = GetRandomRecipe ();

		ActionObjectType[] types = new ActionObjectType[recipe.Length];

		for (int i = 0; i < recipe.Length; i++) 
		{
			// Assumes recipeImages has at least recipeIngredientCount entries.
			recipeImages [i].overrideSprite = recipe [i].sprite;
			types[i] = recipe [i].actionObjectType;
		}

		// We hardly care of these liquid, then unity destroy AOT
		blenderZone.SetAllowedActionObjects (types, true);

		recipe = null;
	}

	protected virtual IngredientAsset[] GetRandomRecipe()
	{
		bool stop = false;

		IngredientAsset[] recipe = new IngredientAsset[recipeIngredientCount];
		int c = 0;
		List<IngredientAsset> listIngredient = new List<IngredientAsset> (ingredients);

		// Hacky code, to ensure dilemna, but this happen
		if (listIngredient.Count < recipeIngredientCount && allowDupIngredients == false) 
		{
			Debug.LogWarning ("[PopupRecipe] Not enough ingredients for recipe -> Force AllowDupIngredients");
			allowDupIngredients = true;
		}

		// Loops exactly recipeIngredientCount times; for example 3 picks from 5 ingredients
		// without duplicates leaves 2 in the list.
		while (stop == false) 
		{
			// Int Random.Range excludes the max, so the index is always valid while the list is
			// non-empty.
			int index = Random.Range (0, listIngredient.Count);
			recipe[c] = listIngredient [index];
			c++;

			// Remove from list if dont allow duplicate
			if (allowDupIngredients == false) 
			{
				listIngredient.RemoveAt (index);
			}

			stop = (c == recipeIngredientCount);
		}

		listIngredient.Clear ();

		return recipe;
	}

	protected virtual void DoCompletionSequence()
	{
		// Play some animation and then finish
		if (winAnimator) 
		{
			_winAnimCor = StartCoroutine(winAnimator.Play (ANIM_WIN, HandleWinAnimFinished));
		}
		else
		{
			HandleWinAnimFinished ();
		}
	}

	protected virtual void HandleWinAnimFinished()
	{
		_winAnimCor = StartCoroutine (_WinCor ());
	}

	private IEnumerator _WinCor()
	{
		PlayWinParticles ();
		PlayWinAudio ();
		yield return new WaitForSeconds (closeDelay);
		Close ();
	}

	protected void PlayWinParticles()
	{
		if (winParticles != null) 
		{
			winParticles.Play ();
		}
	}

	protected void PlayWinAudio()
	{
		if (winPlayAudio != null) 
		{
			winPlayAudio.PlayAudio ();
		}
	}
	#endregion
}
