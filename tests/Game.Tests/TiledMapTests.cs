/*
 * Loads a small Tiled JSON map through MapManager into a Map2DView and checks parsed layer and
 * tileset properties and the sprite and position of every drawn bg tile. Global tile ids map to a
 * tileset by firstgid: ids 1 and 2 are BgTiled's first two tiles and 6 is Water's second.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Client.Framework.Tiled;
using Client.Framework.View;
using Client.Game.Controller.Map;
using Client.Game.View.Map;

namespace Game.Tests
{
	public class TiledMapTests : EngineTest
	{
		// As Tiled writes it: a 3x2 bg layer (0 is an empty cell) and a route layer, two tilesets.
		const string Json = @"{""width"":3,""height"":2,""tilewidth"":32,""tileheight"":16,""orientation"":""orthogonal"",""version"":1,
 ""layers"":[
  {""name"":""route"",""type"":""tilelayer"",""width"":3,""height"":2,""x"":0,""y"":0,""visible"":true,""opacity"":1,""data"":[0,0,0,0,0,5]},
  {""name"":""bg"",""type"":""tilelayer"",""width"":3,""height"":2,""x"":0,""y"":0,""visible"":true,""opacity"":0.5,
   ""data"":[1,0,2,0,6,0],""properties"":{""depth"":""2""}}],
 ""tilesets"":[
  {""name"":""BgTiled"",""firstgid"":1,""tilewidth"":32,""tileheight"":16,""image"":""BgTiled.png"",""imagewidth"":64,""imageheight"":32,
   ""margin"":0,""spacing"":0,""properties"":{""kind"":""field""},""tileproperties"":{""1"":{""walk"":""1""}}},
  {""name"":""Water"",""firstgid"":5,""tilewidth"":32,""tileheight"":16,""image"":""Water.png"",""imagewidth"":64,""imageheight"":16,""margin"":0,""spacing"":0}]}";

		[Fact]
		public void MapManagerDrawsTheBgLayerFromTiledJson()
		{
			const string sheet = "Sprites/Tiled/BgTiled";
			// Water_1 is registered in the BgTiled sheet too, since the bg layer is drawn from
			// this one sheet.
			SpriteAnimationTests.LoadSheet(sheet, "BgTiled_0", "BgTiled_1", "Water_1");
			var mapView = new GameObject("Map").AddComponent<Map2DView>();
			// Host.Scenes.Set fills MapManager's mapView field by name, so the manager draws into
			// this view.
			Host.Scenes.Set(MapManager.Instance, "mapView", mapView);
			MapManager.Instance.SetSpriteSheet("bg", sheet);

			// Only the bg layer has a sheet set, so the route layer's tile draws nothing.
			TiledMap map = MapManager.Instance.CreateWorldFromTextAsset(new TextAsset(Json));

			Layer bg = map.layers[1];
			Assert.Equal(0.5f, bg.opacity);
			Assert.Equal("2", bg.properties.GetString("depth"));
			Assert.Equal("field", map.tilesets[0].properties.GetString("kind"));
			// Tile property "1" is a local id; with firstgid 1 it belongs to global id 2, which is
			// what GetTileProperty takes.
			Assert.True(map.tilesets[0].GetTileProperty(2).GetBool("walk"));
			var tiles = mapView.GetComponentsInChildren<TiledView>().Select(v => v.cachedSpriteRenderer.sprite.name + "@" + v.GetPosition().x + "," + v.GetPosition().y);
			// At 100 pixels per unit, cell 2 is column 2 at x 0.64 and cell 4 is column 1, row 1
			// at 0.32, -0.16; y goes down by rows, and empty cells draw nothing.
			Assert.Equal(new[] { "BgTiled_0@0,0", "BgTiled_1@0.64,0", "Water_1@0.32,-0.16" }, tiles);
		}
	}
}
