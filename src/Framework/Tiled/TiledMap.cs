using System.Collections.Generic;

namespace Client.Framework.Tiled
{
		/// <summary>
		/// TiledのJSONのマップ。大きさはタイル数、タイルの大きさはピクセル
		/// </summary>
		public class TiledMap : TiledBase
		{
				public int width { get; set; }

				public int height { get; set; }

				public int tilewidth { get; set; }

				public int tileheight { get; set; }

				public List <Layer> layers { get; set; }

				public List <Tileset> tilesets { get; set; }
		}
}
