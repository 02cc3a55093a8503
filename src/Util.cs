using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Small helpers: logging, a first-match search, reading resources as text, bytes or XML, and
/// shuffling.
/// </summary>
public class Util {

	public static void Log(object message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// The first item that matches, or default(T) when none does.
	/// </summary>
	public static T FirstOrDefault<T>(IEnumerable<T> list, Func<T, bool> match)
	{
		foreach (T item in list)
		{
			if (match(item))
				return item;
		}
		return default(T);
	}

	/// <summary>
	/// The text of a text resource, or null when there is none by that name.
	/// </summary>
	public static string ReadTextFromResource(string name)
	{
		TextAsset asset = LoadTextAsset(name);
		return asset != null ? asset.text : null;
	}

	/// <summary>
	/// The bytes of a text resource, or null when there is none by that name.
	/// </summary>
	public static byte[] ReadBytesFromResource(string name)
	{
		TextAsset asset = LoadTextAsset(name);
		return asset != null ? asset.bytes : null;
	}

	/// <summary>
	/// Reads an XML resource into T with XmlSerializer; default(T) when the resource is missing.
	/// </summary>
	public static T DeSerializeFromResource<T>(string name)
	{
		byte[] data = ReadBytesFromResource(name);
		if (data == null)
			return default(T);
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (MemoryStream stream = new MemoryStream(data))
		{
			return (T)serializer.Deserialize(stream);
		}
	}

	/// <summary>
	/// Shuffles the array in place (Fisher-Yates) and returns it.
	/// </summary>
	public static T[] Shuffle<T>(T[] array)
	{
		for (int i = array.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = array[i];
			array[i] = array[j];
			array[j] = tmp;
		}
		return array;
	}

	private static TextAsset LoadTextAsset(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		return Resources.Load(name, typeof(TextAsset)) as TextAsset;
	}
}
