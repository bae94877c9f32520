/*
 * Wraps LitJson's mapper; the static constructor registers float and long conversions before the
 * first serialization call through this class.
 */
using System;

namespace Cross {
	public class JsonMapper {
		static JsonMapper() {
			LitJson.JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
			// Fractional JSON numbers read as double are narrowed to float, and integers read as
			// int are widened to long.
			LitJson.JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));
			LitJson.JsonMapper.RegisterImporter<int, long>(input => Convert.ToInt64(input));
		}
		public static T ToObject<T>(string json) {
			return LitJson.JsonMapper.ToObject<T>(json);
		}
		public static string ToJson(object obj) {
			return LitJson.JsonMapper.ToJson(obj);
		}
	}
}
