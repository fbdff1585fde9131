/*
 * Holds one layer of a Tiled map, with its tile ids stored row by row in data and a grid lookup
 * that bounds-checks coordinates.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Client.Framework.Tiled
{
		public class Layer
		{
				public string name { get; set; }

				public int width { get; set; }

				public int height { get; set; }

				public string type { get; set; }

				public bool visible { get; set; }

				public float opacity { get; set; }

				public int x { get; set; }

				public int y { get; set; }	

				public List <int> data { get; set; }

				public Property properties{ get; set; }

				/// <summary>
				/// Out-of-range coordinates return -1. Otherwise the index is x + y * width, so x
				/// 3, y 2 on a 10-wide layer reads data[23].
				/// </summary>
				public int GetSerialtileId (int x, int y)
				{
						if (x < 0 || x >= width) {
								return -1;
						}
						if (y < 0 || y >= height) {
								return -1;
						}						
						return data [x + y * width];
				}

				public override string ToString ()
				{
						return string.Format ("[Layer: name={0}, width={1}, height={2}, type={3}, visible={4}, opacity={5}, x={6}, y={7}, data.length={8}, properties={9}]", name, width, height, type, visible, opacity, x, y, data.Count, properties);
				}


		}
}
