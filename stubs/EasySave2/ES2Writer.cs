// Stand-in for Easy Save 2's ES2Writer: writes values in a plain binary form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes string, int, long, float, bool, Vector3, List and Dictionary values and registered
/// user types. A reference value is preceded by a flag that says whether it is null.
/// </summary>
public class ES2Writer
{
	private readonly BinaryWriter m_writer;

	internal ES2Writer(BinaryWriter writer)
	{
		m_writer = writer;
	}

	/// <summary>Writes one value of type T.</summary>
	public void Write<T>(T param)
	{
		WriteValue(typeof(T), param);
	}

	private void WriteValue(Type type, object value)
	{
		if (!type.IsValueType)
		{
			m_writer.Write(value != null);
			if (value == null)
			{
				return;
			}
		}

		if (type == typeof(string))
		{
			m_writer.Write((string)value);
		}
		else if (type == typeof(int))
		{
			m_writer.Write((int)value);
		}
		else if (type == typeof(long))
		{
			m_writer.Write((long)value);
		}
		else if (type == typeof(float))
		{
			m_writer.Write((float)value);
		}
		else if (type == typeof(bool))
		{
			m_writer.Write((bool)value);
		}
		else if (type == typeof(Vector3))
		{
			Vector3 v = (Vector3)value;
			m_writer.Write(v.x);
			m_writer.Write(v.y);
			m_writer.Write(v.z);
		}
		else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			Type itemType = type.GetGenericArguments()[0];
			IList list = (IList)value;
			m_writer.Write(list.Count);
			foreach (object item in list)
			{
				WriteValue(itemType, item);
			}
		}
		else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
		{
			Type[] args = type.GetGenericArguments();
			IDictionary dictionary = (IDictionary)value;
			m_writer.Write(dictionary.Count);
			foreach (DictionaryEntry entry in dictionary)
			{
				WriteValue(args[0], entry.Key);
				WriteValue(args[1], entry.Value);
			}
		}
		else
		{
			ES2Type es2Type = ES2.GetES2Type(type);
			if (es2Type == null)
			{
				throw new NotSupportedException("ES2 cannot write type " + type.FullName + ": no ES2Type is registered for it.");
			}
			es2Type.Write(value, this);
		}
	}
}
