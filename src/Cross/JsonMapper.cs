using System;

namespace Cross {
	public class JsonMapper {
		/// <summary>
		/// Runs before the first ToObject or ToJson call, so these converters are always registered
		/// before any mapping.
		/// </summary>
		static JsonMapper() {
			LitJson.ExporterFunc<float> exporterFunc = (obj, writer) => writer.Write(Convert.ToDouble(obj));
			LitJson.JsonMapper.RegisterExporter(exporterFunc);
			LitJson.ImporterFunc<double, float> importerFunc = input => Convert.ToSingle(input);
			LitJson.JsonMapper.RegisterImporter(importerFunc);
			// Lets JSON integers, read as int, fill long fields.
			LitJson.ImporterFunc<int, long> importerFunc1 = input => Convert.ToInt64(input);
			LitJson.JsonMapper.RegisterImporter(importerFunc1);
		}
		public static T ToObject<T>(string json) {
			return LitJson.JsonMapper.ToObject<T>(json);
		}
		public static string ToJson(object obj) {
			return LitJson.JsonMapper.ToJson(obj);
		}
	}
}
