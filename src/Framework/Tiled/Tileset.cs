/*
 * Describes one Tiled tileset and converts map-wide serial tile ids into local indexes by
 * subtracting firstgid. Those indexes are used to build sprite names and to look up per-tile
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Client.Framework.Tiled
{
		public class Tileset
		{
				public Tileset ()
				{
				}

				public string name { get; set; }

				/// <summary>
				/// First serial id that belongs to this tileset. Local index 0 corresponds to it.
				/// </summary>
				public int firstgid { get; set; }

				public int margin { get; set; }

				public int spacing { get; set; }

				public int tilewidth { get; set; }

				public int tileheight { get; set; }

				public string image { get; set; }

				public int imagewidth { get; set; }
	
				public int imageheight { get; set; }

				public Property properties { get; set; }

				/// <summary>
				/// Keyed by local tile index written as a decimal string.
				/// </summary>
				public Dictionary <string , Property> tileproperties { get; set; }

				/// <summary>
				/// Gets the sprite name for a serial tile id.
				/// </summary>
				/// <returns>The sprite name.</returns>
				/// <param name="tileId">Serial tile identifier.</param>
				public string GetSpriteName (int tileId)
				{
						// For example, name "forest", firstgid 1 and serial id 5 give "forest_4".
						return string.Format ("{0}_{1}", name, tileId - firstgid);
				}

				public Property GetTileProperty (int serialTileId)
				{
						int index = serialTileId - firstgid;
						// Returns null when the tileset has no per-tile properties at all or none
						// for this index.
						if (tileproperties == null) {
								return null;
						}
						if (!tileproperties.ContainsKey (index.ToString ())) {
								return null;
						}
						return tileproperties [index.ToString ()];	
				}

				public override string ToString ()
				{
						return string.Format ("[TileSet: name={0}, firstgid={1}, margin={2}, spacing={3}, tilewidth={4}, tileheight={5}, image={6}, imagewidth={7}, imageheight={8}, properties={9}]", name, firstgid, margin, spacing, tilewidth, tileheight, image, imagewidth, imageheight, properties);
				}
		}
}
