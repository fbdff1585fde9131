/*
 * Lazily creates one shared T through its parameterless constructor the first time Instance is
 * read, then returns that same object.
 */
using UnityEngine;

namespace Client.Framework.Core
{
	public class Singleton <T> where T : new()
	{
		private static T instance = default(T);

		public static T Instance {
			get {
				if (instance == null) {
					instance = (default(T) == null) ? new T() : default(T);
				}
				return instance;
			}
		}
	}
}
