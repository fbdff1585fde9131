using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.Tiled
{
		public class TiledBase
		{
				/// <summary>
				/// TiledのJSONを読む
				/// </summary>
				public static T Load<T> (TextAsset textAsset)
				{
						return JsonMapper.ToObject<T> (textAsset.text);
				}
		}
}
