/*
 * String map of Tiled custom properties, with typed getters that return the given default for a
 * missing key.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Client.Framework.Tiled
{
		public class Property : Dictionary <string,string>
		{
				public Property ()
				{
				}

				public string GetString (string key, string defaultValue = null)
				{
						if (!ContainsKey (key)) {
								return defaultValue;
						}
						return this [key];
				}

				public int GetInt (string key, int defaultValue = 0)
				{
						if (!ContainsKey (key)) {
								return defaultValue;
						}
						// int.Parse throws FormatException for a non-numeric value.
						return int.Parse (this [key]);
				}

				public bool GetBool (string key, bool defaultValue = false)
				{
						if (!ContainsKey (key)) {
								return defaultValue;
						}
						// Only the exact string "1" counts as true, so "true" returns false.
						return "1".Equals (this [key]);
				}

				public override string ToString ()
				{
						string result = string.Format ("[Property: count={0}", Count);
						foreach (string key in Keys) {
								result += string.Format (", {0}={1}", key, this [key]);
						}			
						result += "]";
						return result;			
				}

		}


}
