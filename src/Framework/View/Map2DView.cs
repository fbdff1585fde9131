using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Core;
using Client.Framework.Tiled;
using Client.Game.View.Map;

namespace Client.Framework.View
{
	/// <summary>
	/// Tiledのレイヤーを、タイル1枚ごとのTiledViewとして子に並べる
	/// </summary>
	public class Map2DView : SystemBehaviour
	{
		/// <summary>
		/// 1ユニットあたりのピクセル数
		/// </summary>
		[SerializeField]
		private float pixelsPerUnit = 100.0f;

		private Dictionary<string, string> spriteSheetDict = new Dictionary<string, string>();

		/// <summary>
		/// layerのタイルに使うスプライトシートのパス
		/// </summary>
		public void SetSpriteSheet( string layer, string path )
		{
			spriteSheetDict[layer] = path;
		}

		/// <summary>
		/// layerNameのレイヤーの空でないタイルごとに、sheetKeyのシートからスプライトを作る
		/// 左上のタイルが原点で、下へ行くほどyが減る
		/// </summary>
		public void CreateSprite( TiledMap map, string layerName, string sheetKey )
		{
			Layer layer = map.layers.Find( l => l.name == layerName );
			Debug.Assert( layer != null, "Layer [" + layerName + "] Not Found" );
			if( layer == null ) {
				return;
			}
			string sheet = spriteSheetDict[sheetKey];

			for( int y = 0; y < layer.height; y++ ) {
				for( int x = 0; x < layer.width; x++ ) {
					int tileId = layer.GetSerialtileId( x, y );
					// 0は空きマス
					if( tileId <= 0 ) {
						continue;
					}
					GameObject go = new GameObject( string.Format( "{0}_{1}_{2}", layerName, x, y ) );
					go.transform.SetParent( cachedTransform );
					TiledView view = go.AddComponent<TiledView>();
					view.SetTile( sheet, GetTileset( map, tileId ).GetSpriteName( tileId ) );
					view.SetPosition( x * map.tilewidth / pixelsPerUnit, -y * map.tileheight / pixelsPerUnit );
				}
			}
		}

		/// <summary>
		/// tileIdを含むタイルセット(firstgidがtileId以下で一番大きいもの)
		/// </summary>
		private Tileset GetTileset( TiledMap map, int tileId )
		{
			Tileset result = null;
			foreach( Tileset tileset in map.tilesets ) {
				if( tileset.firstgid <= tileId && ( result == null || result.firstgid < tileset.firstgid ) ) {
					result = tileset;
				}
			}
			return result;
		}
	}
}
