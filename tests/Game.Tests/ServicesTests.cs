/*
 * Checks the shared services outside any scene. It covers localization by system language with a
 * fallback, the rejection of a malformed localization table, and reference-counted resource
 * loading in AssetObject. It also covers package loading with progress, finish and error callbacks
 * in AssetLoaderManager, and the refusal of broken game-config JSON. Each test registers its
 * resources with EngineHost or builds its own ScriptableObject.
 */
using System.Collections.Generic;
using com.CYNORIX.Common;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ServicesTests : GameTest
	{
		[Fact]
		public void Localised_strings_follow_the_system_language_and_fall_back_to_the_default()
		{
			GameScenes.RegisterServiceResources();
			Application.systemLanguage = SystemLanguage.Spanish;
			Assert.Equal("No se ha podido guardar la foto.", LocalizationManager.Instance.GetLocalizedString(InfoLocalizationDefs.PHOTO_ERROR));
			EngineHost.MakeObjects(() => GameScenes.MakeMainGui().popupSource.OpenPopUp(PopupDefs.POPUP_CONFIRMATION));
			EngineHost.Step(2);   // the pop-up's fixed text (LocalizeUIText)
			Assert.Equal("Tu foto se ha guardado en la galería.", Find<PopupConfirmationLayer>().text.text);
			// German returns the English string, which is the fallback to the default.
			Application.systemLanguage = SystemLanguage.German;
			Assert.Equal("The photo could not be saved.", LocalizationManager.Instance.GetLocalizedString(InfoLocalizationDefs.PHOTO_ERROR));
			NoExceptions();
		}

		[Fact]
		public void A_malformed_localization_file_is_rejected_and_the_table_kept()
		{
			var asset = ScriptableObject.CreateInstance<LocalizationAsset>();
			// The first parse has a header, a line starting with # and one row, and it is
			// accepted. The second has a row with fewer fields than the header has columns, so it
			// is refused: HELLO stays and BYE never enters.
			asset.Parse("ID;English;Spanish\n# comment\nHELLO;Hello;Hola\n");
			asset.Parse("ID;English;Spanish\nBYE;Bye\n");
			Assert.Equal("Hola", asset.GetLocalizedId("HELLO", "Spanish"));
			Assert.False(asset.ExistsLocalizedId("BYE", "English"));
		}

		[Fact]
		public void A_resource_is_loaded_once_and_released_after_its_last_reference()
		{
			EngineHost.RegisterResource("Items/Ball", () => EngineHost.MakePrefab("Ball", null));
			var first = new AssetObject { isResource = true, resourceCompletePath = "Items/Ball", assetResourceName = "Ball" };
			var second = new AssetObject { isResource = true, resourceCompletePath = "Items/Ball", assetResourceName = "Ball" };
			// Both objects share one path, so the second Load returns the same instance and the
			// count for that path reaches 2. After the first Unload the asset stays loaded for the
			// second object, and it is released only when that object unloads too.
			Assert.Same(first.Load<GameObject>(), second.Load<GameObject>());
			Assert.Equal(2, AssetObject.loadedObjectsCount["Items/Ball"]);
			first.Unload();
			Assert.True(second.isLoaded);
			second.Unload();
			Assert.False(second.isLoaded);
		}

		[Fact]
		public void A_package_reports_progress_finish_and_an_error_for_a_missing_path()
		{
			EngineHost.RegisterResource("Tex/A", () => new Texture2D(2, 2));
			EngineHost.RegisterResource("Tex/B", () => new Texture2D(2, 2));
			var progress = new List<float>();
			var errors = new List<string>();
			string finished = null;
			AssetLoaderManager.Instance.LoadAssetPackage<Texture2D>("pack", new List<string> { "Tex/A", "Tex/Missing", "Tex/B" },
				id => finished = id, (id, p) => progress.Add(p), (id, e) => errors.Add(e), true);
			Assert.True(EngineHost.RunUntil(() => finished != null, 1f));
			Assert.Equal("pack", finished);
			// Each of the three paths, the missing one included, reports progress as done over
			// total: 1/3, 2/3, 1. The final true lets loading go on past the error, so B still
			// loads and the missing entry keeps a null asset.
			Assert.Equal(new[] { 1f / 3, 2f / 3, 1f }, progress);
			Assert.Contains("Tex/Missing", Assert.Single(errors));
			var package = AssetLoaderManager.Instance.GetPackage("pack");
			Assert.Null(package.assetDict["Tex/Missing"].asset);
			Assert.IsType<Texture2D>(package.assetDict["Tex/B"].asset);
			NoExceptions();
		}

		[Fact]
		public void A_missing_path_is_reported_once_and_stops_the_package_and_with_continue_on_error_a_missing_last_path_finishes_it_once()
		{
			EngineHost.RegisterResource("Tex/A", () => new Texture2D(2, 2));
			bool finished = false;
			int errors = 0;
			AssetLoaderManager.Instance.LoadAssetPackage<Texture2D>("pack", new List<string> { "Tex/Missing", "Tex/A" },
				id => finished = true, null, (id, e) => errors++, false);
			// With false, the missing first path raises one error and stops the package before A,
			// so there is no finish and the dictionary stays empty.
			EngineHost.RunSeconds(0.5f);
			Assert.False(finished);
			Assert.Equal(1, errors);
			Assert.Empty(AssetLoaderManager.Instance.GetPackage("pack").assetDict);

			int finishes = 0;
			AssetLoaderManager.Instance.LoadAssetPackage<Texture2D>("last", new List<string> { "Tex/A", "Tex/Missing" }, id => finishes++, null, null, true);
			EngineHost.RunSeconds(0.5f);
			Assert.Equal(1, finishes);
			Assert.Null(AssetLoaderManager.Instance.GetPackage("last").assetDict["Tex/Missing"].asset);
		}

		[Fact]
		public void Broken_game_config_json_is_refused_and_the_imported_config_kept()
		{
			var asset = ScriptableObject.CreateInstance<GameConfigAsset>();
			asset.localConfig = Resources.Load<TextAsset>("gameConfig");
			asset.ImportFromLocalConfig();
			Assert.False(asset.ImportFromJsonString("{ \"scenePointsConfigList\": [ {"));
			// The import from the bundled gameConfig stays in force, and DressUp still reports 5
			// objects.
			Assert.Equal(5, asset.GetNumberOfObjectsPerScene(ScenesDefinitions.SCENE_DRESSUP));
		}
	}
}
