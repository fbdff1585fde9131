/*
 * Component with only an empty constructor and no loading behaviour.
 */
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.Tiled
{
		public class Loader : SystemBehaviour
		{
				public Loader ()
				{
				}

		}
}
