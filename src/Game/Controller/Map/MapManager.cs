/*
 * Builds the map's background from Tiled data through a Map2DView. CreateWorldFromTextAsset parses
 * a TextAsset with TiledBase.Load and then hands the result to CreateWorldFromTiledMap, which
 * keeps the map and draws only the "bg" layer. Initialze only sets a flag so repeated calls do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.Core;
using Client.Framework.Actor;
using Client.Framework.Tiled;
using Client.Framework.View;
using Client.Framework.Resource;

namespace Client.Game.Controller.Map
{
    public class MapManager : SceneSingleton<MapManager> 
    {
        private const string SpriteSheetName = "Sprites/Tiled/BgTiled";

        [SerializeField]
        private Map2DView mapView;

        private TiledMap tiledMap;

        public enum LayerName
        {
            route,
            env,
            bg,
        }

        private bool _initialized = false;

        public void Initialze()
        {
            if (_initialized) return;
            _initialized = true;
        }

        public void SetSpriteSheet(string layer, string path)
        {
            mapView.SetSpriteSheet(layer, path);
        }

        public TiledMap CreateWorldFromTextAsset(TextAsset mapData)
        {
            // The parsed map is drawn and also returned so the caller can use its data.
            TiledMap map = TiledBase.Load<TiledMap>(mapData);
            CreateWorldFromTiledMap(map);

            return map;
        }

        public void CreateWorldFromTiledMap(TiledMap tiledMap)
        {
            this.tiledMap = tiledMap;

            // The enum member's name is the layer name string, "bg", which is passed as both layer
            // arguments.
            string bg = LayerName.bg.ToString();
            mapView.CreateSprite(this.tiledMap, bg, bg);
        }

        public void OnUpdate()
        {
        }
    }
}
