/*
 * Checks framework building blocks one rule at a time on the EngineTest engine, standing up assets
 * with Resources.Register instead of files. Frame-driven parts such as the resource loader and the
 * object pool are moved on with Engine.Step or Run, so their assertions depend on how many frames
 * have passed. The singletons under test (ResourceManager, ObjectPool, QuarterView) are reached
 * through Instance, and the pool test loads its prefab through the resource manager before
 * creating copies, so that order matters. The pure helpers for directions, random draws, bit flags
 * and Tiled data are called directly, with expected values worked out from their inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Client.Framework.Core;
using Client.Framework.GameComponent;
using Client.Framework.Resource;
using Client.Framework.Tiled;
using Client.Game.Math;

namespace Game.Tests
{
	public class FrameworkRuleTests : EngineTest
	{
		/// <summary>
		/// Sheet lookups in the resource test go by sprite name, so each 8x8 sprite gets its name
		/// set before it is registered.
		/// </summary>
		static Sprite NamedSprite(string name)
		{
			Sprite sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
			sprite.name = name;
			return sprite;
		}

		[Fact]
		public void ResourceManagerLoadsQueuedPathsOnePerFrameThenHandsThemOut()
		{
			var star = new GameObject("Star");
			Resources.Register("Prefabs/Star", star);
			Resources.Register("Sheets/Ui", NamedSprite("ui_0"));
			Resources.Register("Sheets/Ui", NamedSprite("ui_1"));
			ResourceManager resources = ResourceManager.Instance;
			resources.LoadPrefabs("Prefabs/Star", "Prefabs/None", "Prefabs/Star");
			resources.LoadSpriteSheets("Sheets/Ui");
			bool loaded = false;
			// The callback is registered while paths are still queued, so it must not run until
			// loading ends.
			resources.ResourcesLoaded(() => loaded = true);
			Assert.False(loaded);
			var progress = new List<int> { resources.progress };
			while (resources.IsLoading()) {
				Engine.Step(0.02f);
				progress.Add(resources.progress);
			}
			// The list holds the value read before any step and after each step, so three values
			// mean the queue empties in two frames.
			Assert.Equal(new[] { 2, 1, 0 }, progress);
			// The callback runs only on a frame after IsLoading turns false, so one more step is
			// needed before it is seen.
			Engine.Step(0.02f);
			Assert.True(loaded);

			Assert.Same(star, resources.Get<GameObject>("Prefabs/Star"));
			// A path that was queued but has no asset still counts as got and returns null, while
			// a path never queued also returns null.
			Assert.True(resources.IsGet("Prefabs/None"));
			Assert.Null(resources.Get<GameObject>("Prefabs/None"));
			Assert.Null(resources.Get<GameObject>("Prefabs/Never"));
			Assert.Equal("ui_1", resources.GetSprite("Sheets/Ui", "ui_1").name);
			Assert.True(resources.IsGetSprite("Sheets/Ui", "ui_0"));
			// A name missing from the sheet gives false and null rather than an exception.
			Assert.False(resources.IsGetSprite("Sheets/Ui", "ui_9"));
			Assert.Null(resources.GetSprite("Sheets/Ui", "ui_9"));
		}

		[Fact]
		public void ObjectPoolReusesInactiveCopiesPerPrefab()
		{
			var dust = new GameObject("Dust");
			var star = new GameObject("Star");
			Resources.Register("Prefabs/Dust", dust);
			Resources.Register("Prefabs/Star", star);
			ResourceManager.Instance.LoadPrefabs("Prefabs/Dust");
			// Run gives the loader frames to finish Prefabs/Dust before the pool asks for it by
			// path.
			Run(0.1f);
			ObjectPool pool = ObjectPool.Instance;
			GameObject a = pool.CreateGameObject("Prefabs/Dust"), b = pool.CreateGameObject("Prefabs/Dust");
			Assert.NotSame(a, b);
			Assert.NotSame(dust, a);
			// DestroyPool keeps the copy: it is made inactive and moved under the pool's
			// transform.
			pool.DestroyPool(a);
			Assert.False(a.activeSelf);
			Assert.Same(pool.transform, a.transform.parent);
			// Asking by the prefab object rather than by path finds the same free copy and makes
			// it active again.
			Assert.Same(a, pool.CreateGameObject(dust));
			Assert.True(a.activeSelf);
			// Nothing free of this prefab: a new copy. Another prefab never gets a Dust copy.
			GameObject c = pool.CreateGameObject("Prefabs/Dust");
			// b is switched off by hand after c is made, so c cannot be a or b, both active at
			// that point.
			b.SetActive(false);
			GameObject other = pool.CreateGameObject(star);
			Assert.DoesNotContain(c, new[] { a, b });
			Assert.DoesNotContain(other, new[] { a, b, c });
			Assert.StartsWith("Star", other.name);
			// IsContain is true for a copy the pool made and false for the prefab it was made
			// from.
			Assert.True(pool.IsContain(other));
			Assert.False(pool.IsContain(dust));
		}

		[Fact]
		public void QuarterViewMapsEveryCellToScreenAndBack()
		{
			QuarterView view = QuarterView.Instance;
			// The map is 4 by 3 cells and each tile is 64 by 32 on screen, so one cell step moves
			// 32 across and 16 down.
			view.Initialize(new Vector3(4, 3, 0), new Vector2(64, 32));
			Func<float, float, Vector3> screen = (x, y) => view.DataToQuarterPosition(new Vector3(x, y, 0));
			// The map's centre is the origin; one cell along x is half a tile right and down, along y left and down.
			Func<Vector2, Vector3, bool> near = (expected, actual) => Vector2.Distance(expected, actual) < 1e-3f;
			Assert.True(near(Vector2.zero, screen(2, 1.5f)));
			Assert.True(near(new Vector2(32, -16), screen(1, 0) - screen(0, 0)));
			Assert.True(near(new Vector2(-32, -16), screen(0, 1) - screen(0, 0)));
			// For the 4 by 3 map, z equals 3 plus the screen y, so depth follows height on screen.
			Assert.Equal(3 + screen(3, 2).y, screen(3, 2).z);
			// Cells one beyond each edge are included, and the centre of each cell must map back
			// to the whole cell coordinates.
			for (int x = -1; x <= 4; x++) {
				for (int y = -1; y <= 3; y++) {
					Assert.Equal(new Vector3(x, y, 0), view.QuarterToDataPosition(screen(x + 0.5f, y + 0.5f)));
				}
			}
		}

		/// <summary>
		/// z is set to 5 to show that it is ignored; the tie at (1, 1) gives Right, so x wins a
		/// tie, and (0, 0) gives None.
		/// </summary>
		[Theory]
		[InlineData(0f, 2f, Dir.Up)]
		[InlineData(0.3f, -0.9f, Dir.Down)]
		[InlineData(-2f, 1f, Dir.Left)]
		[InlineData(1f, 1f, Dir.Right)]
		[InlineData(0f, 0f, Dir.None)]
		public void DirSnapsAVectorToItsLargerAxis(float x, float y, int dir)
		{
			Assert.Equal(dir, Dir.Vector2Dir(new Vector3(x, y, 5f)));
			// A direction turned into a vector and back must come out unchanged, None included.
			Assert.Equal(dir, Dir.Vector2Dir(Dir.Dir2Vector(dir)));
		}

		[Fact]
		public void DirTurnsClockwiseAroundTheFourDirections()
		{
			// Each turn is applied to every entry of Around; going right and then right again
			// gives the same list as RevDir.
			Assert.Equal(new[] { Dir.Right, Dir.Down, Dir.Left, Dir.Up }, Dir.Around.Select(Dir.RightDir));
			Assert.Equal(new[] { Dir.Left, Dir.Up, Dir.Right, Dir.Down }, Dir.Around.Select(Dir.LeftDir));
			Assert.Equal(new[] { Dir.Down, Dir.Left, Dir.Up, Dir.Right }, Dir.Around.Select(Dir.RevDir));
		}

		[Fact]
		public void AMathRandIncludesBothEndsAndLotsFollowsTheWeights()
		{
			// A fixed seed keeps the 4000 draws repeatable.
			UnityEngine.Random.seed = 7;
			var rand = new HashSet<int>();
			var frand = new HashSet<float>();
			int[] picks = new int[3];
			for (int i = 0; i < 4000; i++) {
				rand.Add(AMath.Rand(0, 2));
				frand.Add(AMath.FRand(0f, 1f, 2));
				picks[AMath.Lots(new[] { 1, 0, 3 })]++;
			}
			Assert.Equal(new[] { 0, 1, 2 }, rand.OrderBy(v => v));
			// With 2 as the last argument, FRand over 0 to 1 gives only the values 0, 0.5 and 1.
			Assert.Equal(new[] { 0f, 0.5f, 1f }, frand.OrderBy(v => v));
			Assert.Equal(0, picks[1]);
			// Weights 1, 0 and 3 give index 0 one draw in four, about 1000 of 4000, and the zero
			// weight is never picked.
			Assert.InRange(picks[0], 800, 1200);
			// When every weight is zero, Lots returns -1.
			Assert.Equal(-1, AMath.Lots(new[] { 0, 0 }));
		}

		[Fact]
		public void BitFlagAddsRemovesAndTestsBits()
		{
			var flag = new BitFlag();
			flag.Add(AMath.BIT0 | AMath.BIT31);
			flag.Add(AMath.BIT3);
			// Removing BIT5, which was never set, leaves the other bits as they were.
			flag.Remove(AMath.BIT3 | AMath.BIT5);
			// BIT4 is not set, yet the check passes, so IsContain is true when any one of the
			// given bits is present.
			Assert.True(flag.IsContain(AMath.BIT0 | AMath.BIT4));
			Assert.False(flag.IsContain(AMath.BIT3));
			Assert.True(flag.IsEqual(AMath.BIT0 | AMath.BIT31));
			// The string has 32 digits, with BIT31 first and BIT0 last.
			Assert.Equal("1" + new string('0', 30) + "1", flag.ToString());
		}

		[Fact]
		public void TiledPropertyLayerAndTilesetLookups()
		{
			var property = new Property { { "walk", "1" }, { "depth", "3" }, { "flag", "true" } };
			Assert.Equal(new object[] { "3", "x", 3, 9, true, false, true }, new object[] {
				property.GetString("depth"), property.GetString("none", "x"), property.GetInt("depth"), property.GetInt("none", 9),
				property.GetBool("walk"), property.GetBool("flag", true), property.GetBool("none", true) });
			// GetBool accepts "1" as true, but GetInt on "true" throws FormatException.
			Assert.Throws<FormatException>(() => property.GetInt("flag"));

			var layer = new Layer { width = 3, height = 2, data = new List<int> { 1, 2, 3, 4, 5, 6 } };
			// Data is row by row with width 3, so (2, 1) is index 1*3+2 = 5, value 6; any cell
			// outside 3 by 2 gives -1.
			Assert.Equal(new[] { 1, 3, 4, 6, -1, -1, -1, -1 }, new[] { layer.GetSerialtileId(0, 0), layer.GetSerialtileId(2, 0),
				layer.GetSerialtileId(0, 1), layer.GetSerialtileId(2, 1), layer.GetSerialtileId(3, 0), layer.GetSerialtileId(-1, 0),
				layer.GetSerialtileId(0, 2), layer.GetSerialtileId(0, -1) });

			var tileset = new Tileset { name = "Water", firstgid = 5 };
			// gid 7 with firstgid 5 gives local id 2, so the name is Water_2.
			Assert.Equal("Water_2", tileset.GetSpriteName(7));
			Assert.Null(tileset.GetTileProperty(7));
			tileset.tileproperties = new Dictionary<string, Property> { { "2", property } };
			// Tile properties are keyed by the local id as a string, so gid 7 finds key "2" and
			// gid 6 finds nothing.
			Assert.Same(property, tileset.GetTileProperty(7));
			Assert.Null(tileset.GetTileProperty(6));
		}

		[Fact]
		public void SceneGraphParentsObjectsUnderItsNamedLayers()
		{
			var root = new GameObject("SceneGraph");
			Func<string, Transform> layer = name => { var go = new GameObject(name); go.transform.SetParent(root.transform); return go.transform; };
			Transform back = layer("Back"), front = layer("Front");
			// A second child named Back is added, and Get still returns the first one.
			layer("Back");
			SceneGraph graph = root.AddComponent<SceneGraph>();
			var obj = new GameObject("Obj");
			Assert.Same(front, graph.Get("Front"));
			Assert.Same(back, graph.Get("Back"));
			Assert.Null(graph.Get("Missing"));
			graph.AddObject("Front", obj);
			Assert.Same(front, obj.transform.parent);
			// An unknown layer name leaves the object under its current parent.
			graph.AddObject("Missing", obj);
			Assert.Same(front, obj.transform.parent);
		}
	}
}
