using com.CYNORIX.GameManagerFramework;
using UnityEngine;

namespace Player
{
	public static partial class GameScenes
	{
		// The game manager and the Loading cover, as the first scene holds them.
		static partial void MakeFrameworkObjects()
		{
			// The splash scene's game manager goes on to the title; a scene started directly (--scene) stays
			Make<GameManager>("GameManager", null, g => { if (Application.loadedLevelName == ScenesDefinitions.SCENE_SPLASH) g.firstLevel = ScenesDefinitions.SCENE_TITLE; });
			var loading = Make<Loading>("Loading");
			loading.gameObject.AddComponent<DontDestroyOnLoadGameObject>();
			loading.canvasGroup = Make<CanvasGroup>("Cover", loading.transform, c => c.alpha = 0f);
			loading.canvasGroup.gameObject.SetActive(false);
			MakeLoadingCover(loading.canvasGroup);
		}

		// The cover is a full-screen overlay canvas above every other (a black image), so it takes the pointer while it is shown.
		static void MakeLoadingCover(CanvasGroup cover)
		{
			cover.gameObject.AddComponent<Canvas>().sortingOrder = 1000;
			cover.gameObject.AddComponent<UnityEngine.UI.GraphicRaycaster>();
			UiBox<UnityEngine.UI.Image>("Black", cover.transform, Vector2.zero, new Vector2(Screen.width, Screen.height)).color = Color.black;
		}

		// A scene camera, tagged as the main camera.
		static Camera MakeCamera(float size = 5f)
		{
			return Make<Camera>("Main Camera", null, c => { c.orthographicSize = size; c.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -10); });
		}
	}
}
