/*
 * Stands in for Easy Save 2 (ES2, ES2GlobalSettings and its exceptions), saving over PlayerPrefs:
 * each identifier is a PlayerPrefs key holding the value as invariant-culture text, an array's
 * items separated by commas. Only int, float, bool and arrays of them are stored.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ES2 {
	/// <summary>
	/// The only location here is PlayerPrefs; Easy Save 2 also offers saving to a file.
	/// </summary>
	public enum SaveLocation { PlayerPrefs }

	public static bool Exists(string identifier){
		return PlayerPrefs.HasKey(identifier);
	}

	public static void Save<T>(T param, string identifier){
		Type type = typeof(T);
		string text;
		if(type.IsArray){
			Array items = (Array)(object)param;
			string[] parts = new string[items.Length];
			for(int i = 0; i < items.Length; i++){
				parts[i] = Write(type.GetElementType(), items.GetValue(i));
			}
			text = string.Join(",", parts);
		}
		else {
			text = Write(type, param);
		}
		PlayerPrefs.SetString(identifier, text);
	}

	public static T Load<T>(string identifier){
		return (T)Read(typeof(T), Text(identifier), identifier);
	}

	public static T[] LoadArray<T>(string identifier){
		string text = Text(identifier);
		if(text.Length == 0){
			return new T[0];
		}
		string[] parts = text.Split(',');
		T[] items = new T[parts.Length];
		for(int i = 0; i < parts.Length; i++){
			items[i] = (T)Read(typeof(T), parts[i], identifier);
		}
		return items;
	}

	private static string Text(string identifier){
		if(!PlayerPrefs.HasKey(identifier)){
			throw new ES2Exception("No data is saved under \"" + identifier + "\".");
		}
		return PlayerPrefs.GetString(identifier);
	}

	private static string Write(Type type, object value){
		if(type == typeof(int)){
			return ((int)value).ToString(CultureInfo.InvariantCulture);
		}
		if(type == typeof(float)){
			return ((float)value).ToString("R", CultureInfo.InvariantCulture);
		}
		if(type == typeof(bool)){
			return (bool)value ? "true" : "false";
		}
		// Any type but int, float or bool throws here, unlike Easy Save 2, which also saves
		// strings and many Unity types such as Vector3.
		throw new ES2Exception("Cannot save data of type " + type.Name + ".");
	}

	private static object Read(Type type, string text, string identifier){
		if(type == typeof(int)){
			int i;
			if(int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)){
				return i;
			}
		}
		else if(type == typeof(float)){
			float f;
			if(float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)){
				return f;
			}
		}
		else if(type == typeof(bool)){
			bool b;
			if(bool.TryParse(text, out b)){
				return b;
			}
		}
		else {
			throw new ES2Exception("Cannot load data of type " + type.Name + ".");
		}
		throw new ES2Exception("The data saved under \"" + identifier + "\" is not a " + type.Name + ": \"" + text + "\".");
	}
}

public static class ES2GlobalSettings {
	public static ES2.SaveLocation defaultSaveLocation = ES2.SaveLocation.PlayerPrefs;
}

public class ES2Exception : Exception {
	public ES2Exception(string message) : base(message) {
	}
}

public class ES2InvalidFilepathException : ES2Exception {
	public ES2InvalidFilepathException() : base("The save data is missing or unreadable.") {
	}

	public ES2InvalidFilepathException(string message) : base(message) {
	}
}
