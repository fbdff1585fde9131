/*
 * Thin wrapper over LitJson whose static constructor registers conversions before first use.
 * Floats are written as doubles, JSON doubles fill float fields, and JSON ints fill long fields.
 */
using UnityEngine;
using System;
using uObject = UnityEngine.Object;

namespace Client.Framework.Core
{
	public class JsonMapper
	{
		static JsonMapper()
		{
			LitJson.JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
			LitJson.JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));

			LitJson.JsonMapper.RegisterImporter<int, long>(input => Convert.ToInt64(input));
		}

		public static T ToObject<T>(string json)
		{
			return LitJson.JsonMapper.ToObject<T>(json);
		}

		public static string ToJson(object obj)
		{
			return LitJson.JsonMapper.ToJson (obj);
		}
	}
}
