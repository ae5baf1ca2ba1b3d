// Stand-in for Easy Save 2's ES2Reader: reads back what ES2Writer wrote.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>Reads values in the order and form ES2Writer wrote them.</summary>
public class ES2Reader
{
	private readonly BinaryReader m_reader;

	internal ES2Reader(BinaryReader reader)
	{
		m_reader = reader;
	}

	/// <summary>Reads one value of type T.</summary>
	public T Read<T>()
	{
		return (T)ReadValue(typeof(T));
	}

	/// <summary>Reads a list of T (null if a null list was written).</summary>
	public List<T> ReadList<T>()
	{
		return Read<List<T>>();
	}

	/// <summary>Reads a dictionary (null if a null dictionary was written).</summary>
	public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>()
	{
		return Read<Dictionary<TKey, TValue>>();
	}

	private object ReadValue(Type type)
	{
		if (!type.IsValueType && !m_reader.ReadBoolean())
		{
			return null;
		}

		if (type == typeof(string))
		{
			return m_reader.ReadString();
		}
		if (type == typeof(int))
		{
			return m_reader.ReadInt32();
		}
		if (type == typeof(long))
		{
			return m_reader.ReadInt64();
		}
		if (type == typeof(float))
		{
			return m_reader.ReadSingle();
		}
		if (type == typeof(bool))
		{
			return m_reader.ReadBoolean();
		}
		if (type == typeof(Vector3))
		{
			float x = m_reader.ReadSingle();
			float y = m_reader.ReadSingle();
			float z = m_reader.ReadSingle();
			return new Vector3(x, y, z);
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			Type itemType = type.GetGenericArguments()[0];
			IList list = (IList)Activator.CreateInstance(type);
			int count = m_reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				list.Add(ReadValue(itemType));
			}
			return list;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
		{
			Type[] args = type.GetGenericArguments();
			IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
			int count = m_reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				object key = ReadValue(args[0]);
				dictionary[key] = ReadValue(args[1]);
			}
			return dictionary;
		}

		ES2Type es2Type = ES2.GetES2Type(type);
		if (es2Type == null)
		{
			throw new NotSupportedException("ES2 cannot read type " + type.FullName + ": no ES2Type is registered for it.");
		}
		return es2Type.Read(this);
	}
}
