using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.CYNORIX.Common
{
	/// <summary>
	/// The static caches are shared by every AssetObject and keyed by resourceCompletePath, so
	/// instances naming the same path share one loaded object and one reference count.
	/// </summary>
	[Serializable]
	public class AssetObject
	{
		/**
	 * 	Dictionary with assets loaded directly from Resources
	 */
		public static Dictionary<string, UnityEngine.Object> loadedObjects = new Dictionary<string, UnityEngine.Object> ();
		
		/**
	 * 	Dictionary with number of instances that reference Resource paths
	 */
		public static Dictionary<string, int> loadedObjectsCount = new Dictionary<string, int> ();
		
		/**
	 * 	Either Unity Prefab of Unity object directly referenced
	 */
		public UnityEngine.Object assetInstance = null;
		
		/**
 	 * 	If it is not a direct object, the name is loaded as part of a Resources path
 	 */
		public string assetResourceName;
		
		
		
		/**
	 * 	Complete path (with full AssetName) for Resources load 
	 */
		public string resourceCompletePath;
		
		/**
	 * 	If the scene object is located within a Resource path
	 */
		public bool isResource = false;

		///
		/// If the specified fullpath was already  loaded in Resources
		///
		/// <returns>
		/// True or false
		/// </returns>
		/// <param name='fullpath'>
		/// String in Resources format for path + file (IE: Data/Scripts/ExampleScript)
		/// </param>
		public static bool isObjectLoaded (string fullpath)
		{
			// A path can stay in the dictionary with a null value after its last unload, so the
			// key alone does not mean it is loaded; Unity's == also treats destroyed objects as
			// null.
			return loadedObjects.ContainsKey (fullpath) && loadedObjects[fullpath] != null;
		}

		///
		/// If the object represented in this AssetObject is loaded
		///
		/// <value>
		/// True or false
		/// </value>
		public bool isLoaded { get { return isResource ? isObjectLoaded (resourceCompletePath) : assetInstance != null; } }

		///
		/// The name of the superimposed object (without file path)
		///
		/// <value>
		/// The name of the object as string.
		/// </value>
		public string assetName { get { return isResource ? assetResourceName : assetInstance.name; } }

		///
		/// Loads the Object base
		///
		/// <returns>
		/// Unity Object
		/// </returns>
		public UnityEngine.Object Load ()
		{
			return Load<UnityEngine.Object>();
		}

		public T Load<T>() where T : UnityEngine.Object
		{
			UnityEngine.Object objectToReturn = null;
			if(isResource)
			{
				objectToReturn = LoadResource();
			}
			else
			{
				objectToReturn = LoadInstance();
			}
			
			// When T is a component type, the component is fetched from the GameObject and is null
			// if the object lacks it.
			if( objectToReturn is GameObject && typeof( Component ).IsAssignableFrom( typeof( T ) ) )
			{
				return ( objectToReturn as GameObject ).GetComponent( typeof( T ) ) as T;
			}
			
			return objectToReturn as T;
		}
		
		///
		/// Loads the resource.
		///
		/// <returns>
		/// The resource.
		/// </returns>
		protected UnityEngine.Object LoadResource ()
		{
			// Reloads only when the path is absent or was nulled by an unload; the count below
			// rises on every call, cached or not.
			if (!isObjectLoaded (resourceCompletePath))
				loadedObjects[resourceCompletePath] = Resources.Load (resourceCompletePath, typeof(UnityEngine.Object));

			if (!loadedObjectsCount.ContainsKey (resourceCompletePath))
				loadedObjectsCount[resourceCompletePath] = 0;
			// Each resource Load adds one reference that a later Unload must release: two loads
			// give count 2, and only the second Unload nulls the cached object.
			loadedObjectsCount[resourceCompletePath]++;
			
			return loadedObjects[resourceCompletePath];
		}

		///
		/// Loads the instance.
		///
		/// <returns>
		/// The instance.
		/// </returns>
		protected UnityEngine.Object LoadInstance ()
		{
			return assetInstance;
		}

		///
		/// Instantiate the object represented into the scene
		///
		/// <returns>
		/// The C# Object
		/// </returns>
		public GameObject Instantiate ()
		{
			UnityEngine.Object objToInstantiate = LoadOrInstantiate ();
			return UnityEngine.Object.Instantiate (objToInstantiate) as GameObject;
		}

		///
		/// Instantiate the ScriptableObject from the Resources
		///
		/// <returns>
		/// Unity Object derivate from ScriptableObject
		/// </returns>
		public UnityEngine.Object InstantiateScriptable ()
		{
			UnityEngine.Object objToInstantiate = LoadOrInstantiate ();
			return UnityEngine.Object.Instantiate (objToInstantiate);
		}

		///
		/// Instantiates an arbitrary object
		///
		/// <returns>
		/// The object.
		/// </returns>
		public UnityEngine.Object InstantiateObject ()
		{
			UnityEngine.Object objToInstantiate = LoadOrInstantiate ();
			return UnityEngine.Object.Instantiate (objToInstantiate);
		}

		///
		/// Checks if the object is loaded in memory if not loads it
		///
		/// <returns>
		/// The Unity Object (GameObject)
		/// </returns>
		protected UnityEngine.Object LoadOrInstantiate ()
		{
			UnityEngine.Object objToInstantiate;
			
			// Only an unloaded resource goes through Load and raises the count; later calls reuse
			// the cached object without counting a reference.
			if (!isLoaded)
				objToInstantiate = Load ();
			else if (isResource)
				objToInstantiate = loadedObjects[resourceCompletePath];
			else
				objToInstantiate = assetInstance;
			
			return objToInstantiate;
		}

		///
		/// Instantiates the object and returns its type
		///
		/// <returns>
		/// The object with type
		/// </returns>
		public T InstantiateObject<T> () where T : UnityEngine.Object
		{
			UnityEngine.Object objToInstantiate = LoadOrInstantiate ();
			objToInstantiate = UnityEngine.Object.Instantiate (objToInstantiate);
			// Only types deriving from MonoBehaviour are looked up as components on the cloned
			// GameObject.
			if( objToInstantiate is GameObject && typeof( MonoBehaviour ).IsAssignableFrom( typeof( T ) ) )
			{
				return ( objToInstantiate as GameObject ).GetComponent( typeof( T ) ) as T;
			}
			
			return objToInstantiate as T;
		}
		public T InstantiateComponent <T> () where T: Component
		{
			var GO	= Instantiate ();
			// Replaces the clone's default name, which Unity builds from the source name plus
			// "(Clone)".
			GO.name = assetName;
			return GO.GetComponent<T> ();
		}

		///
		/// Instantiates the ScriptableObject from the Resources
		///
		/// <returns>
		/// The ScriptableObject.
		/// </returns>
		public T InstantiateScriptableObject<T> () where T : ScriptableObject
		{
			UnityEngine.Object so = InstantiateScriptable ();
			return so as T;
		}

		///
		/// Unloads the current asset.
		///
		public void Unload ()
		{
			if (isResource && isObjectLoaded (resourceCompletePath))
			{
				loadedObjectsCount[resourceCompletePath]--;
				if (loadedObjectsCount[resourceCompletePath] <= 0)
					loadedObjects[resourceCompletePath] = null;
				// Runs on every resource Unload, even while other references keep the object
				// cached.
				Resources.UnloadUnusedAssets ();
			}
		}

		///
		/// Raises the destroy event when on stage it must be destroyed and unloads itself
		///
		protected void OnDestroy ()
		{
			if (isResource && isObjectLoaded (resourceCompletePath))
			{
				loadedObjectsCount[resourceCompletePath]--;
				if (loadedObjectsCount[resourceCompletePath] <= 0)
					loadedObjects[resourceCompletePath] = null;
			}
		}

		///
		/// Clears all loaded objects when the application quits
		///
		private void OnApplicationQuit ()
		{
			loadedObjects.Clear ();
		}
	}
}
