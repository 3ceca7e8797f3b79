using System.Collections.Generic;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class MakeUpTests : GameTest
	{
		static MakeUpComponentsConfiguration Config(string id, string componentId, Color colour)
		{
			var texture = new Texture2D(8, 8, TextureFormat.RGBA32, false);
			var pixels = new Color32[64];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = colour;
			texture.SetPixels32(pixels);
			texture.Apply();
			var asset = EngineHost.MakeAsset<MakeUpComponentToolConfig>(a => { a.makeUpComponentId = componentId; a.sourceTexture = texture; a.material = new Material(Shader.Find("Sprites/Default")); });
			return new MakeUpComponentsConfiguration { componetConfigId = id, componentsConfig = new List<MakeUpComponentToolConfig> { asset } };
		}

		static TexturePainter Zone(MakeUpManager manager, string name, float x)
		{
			var zone = GameScenes.Make<MakeUpZone>(name, manager.transform, z => z.transform.position = new Vector3(x, 0, 0));
			return GameScenes.Make<TexturePainter>(name + "Painter", zone.transform, p =>
			{
				p.id = name + "_paint";
				p.paintingCheckMode = PaintingCkeckMode.PAINT;
				p.totalPaintingCompletedRatio = 0.9f;
				p.timeToCheckCompletedPainting = 0;
				var box = p.gameObject.AddComponent<BoxCollider2D>();
				box.size = new Vector2(8, 8);
				box.isTrigger = true;
			});
		}

		[Fact]
		public void Applied_make_up_runs_only_its_zone_and_the_tool_paints_it_on_real_pixels_until_the_zone_completes()
		{
			var db = EngineHost.MakeAsset<MakeUpDatabase>(d => d.zonesConfiguration = new List<MakeUpZoneConfiguration>
			{
				new MakeUpZoneConfiguration { zoneId = "Lips", zoneComponentsConfig = new List<MakeUpComponentsConfiguration> { Config("red", "Lips_paint", Color.red) } },
				new MakeUpZoneConfiguration { zoneId = "Eyes", zoneComponentsConfig = new List<MakeUpComponentsConfiguration> { Config("blue", "Eyes_paint", Color.blue) } },
			});
			MakeUpManager manager = null; TexturePainter lips = null, eyes = null; PointPainter tool = null;
			EngineHost.MakeObjects(() =>
			{
				manager = GameScenes.Make<MakeUpManager>("MakeUp", null, m => m.makeUpDatabase = db);
				lips = Zone(manager, "Lips", 0);
				eyes = Zone(manager, "Eyes", 20);
				tool = GameScenes.Make<BoxCollider2D>("Brush", null, b => { b.size = new Vector2(0.5f, 0.5f); b.enabled = false; b.transform.position = new Vector3(0, 0, 0); b.gameObject.AddComponent<Rigidbody2D>(); }).gameObject.AddComponent<PointPainter>();
			});
			var completed = new List<string>();
			manager.OnCompleted += completed.Add;
			EngineHost.Step();

			manager.ApplyComponentConfiguration("blue");
			MakeUpZone zone = manager.ApplyComponentConfiguration("red");
			Assert.Same(lips.GetComponentInParent<MakeUpZone>(), zone);
			Assert.True(zone.enabled);
			Assert.False(eyes.GetComponentInParent<MakeUpZone>().enabled);
			Assert.Equal(new Color32(0, 0, 0, 0), (Color32)lips.destinationTexture.GetPixel(4, 4));

			int strokes = 0;
			zone.OnTexturePaintersInitPaiting += () => strokes++;
			tool.Activate();
			EngineHost.Step(5);

			Assert.Equal(1, strokes);
			Assert.Equal((Color32)Color.red, (Color32)lips.destinationTexture.GetPixel(4, 4));
			Assert.Equal(new[] { "Lips" }, completed);
			NoExceptions();
		}
	}
}
