/*
 * Keeps a Hashtable of string keys to int, float, string, bool or DateTime values and saves it as
 * one .dat file under Application.persistentDataPath with BinaryFormatter. Setters and getters
 * touch only memory, and nothing reaches disk until Save. Load swaps in the whole table from the
 * file if the file exists. Reading goes through StoredTypesBinder, which rejects types the store
 * never writes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using UnityEngine;

public class SGKeyValueStore
{
	private Hashtable m_data;
	private string m_fileName;

    public SGKeyValueStore(string fileName)
    {
		// The extension is appended here, so callers pass a bare name, while the static Delete
		// takes the full file name.
		m_fileName = fileName + ".dat";
		m_data = new Hashtable();
    }
	
	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create overwrites any existing file, so Save writes the whole table rather than
		// merging into the file.
		FileStream file = File.Create(Application.persistentDataPath + "/" + m_fileName);
		bf.Serialize(file, m_data);
		file.Close();
	}
	
	public void Load()
	{
		// With no file, the current table is kept as it is, so a fresh store stays empty.
		if (File.Exists(Application.persistentDataPath + "/" + m_fileName))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder is set before Deserialize so each type named in the stream is checked as
			// it is read.
			bf.Binder = new StoredTypesBinder();
		    FileStream file = File.Open(Application.persistentDataPath + "/" + m_fileName, FileMode.Open);
		    try
		    {
		        m_data = (Hashtable)bf.Deserialize(file);
		    }
		    finally
		    {
		        // Closes the stream even when deserializing or the binder throws, leaving m_data
		        // as it was.
		        file.Close();
		    }
		}
	}
	
	public void Delete()
	{		
		m_data.Clear();
		File.Delete(Application.persistentDataPath + "/" + m_fileName);
		SGDebug.Log("SGKeyValueStore: " + m_fileName + "  file deleted!");
	}
	
	public static void Delete(string fileName)
	{
		File.Delete(Application.persistentDataPath + "/" + fileName);
	}
	
	public void Clear()
	{
		m_data.Clear();
		SGDebug.Log("SGKeyValueStore: " + m_fileName + "  data cleared!");
	}	
	
	public void RemoveKey(string key)
	{
		if (m_data.ContainsKey(key))
		{
			m_data.Remove(key);
			SGDebug.Log("SGKeyValueStore: [" + key + "] key removed from " + m_fileName);
		}
		else
		{
			SGDebug.Log("SGKeyValueStore: You are trying to remove [" + key + "] key that doesn't exist in " + m_fileName);				
		}
	}
	
	public void SetInt(string key, int value)
	{
		if (!m_data.ContainsKey(key))
		{
			m_data.Add(key, value);
		}
		else
		{
			m_data[key] = value;
		}
	}

	public int GetInt(string key, int defaultValue)
	{
		// The cast throws if the key holds another type, for example an int stored by SetInt and
		// read with GetFloat; the default covers only missing keys.
		if (m_data.ContainsKey(key))
			return (int)m_data[key];					
		
		return defaultValue;
	}
	
	public void SetFloat(string key, float value)
	{
		if (!m_data.ContainsKey(key))
		{
			m_data.Add(key, value);
		}
		else
		{
			m_data[key] = value;
		}
	}

	public float GetFloat(string key, float defaultValue)
	{
		if (m_data.ContainsKey(key))
			return (float)m_data[key];		
		
		return defaultValue;
	}
	
	public void SetString(string key, string value)
	{
		if (!m_data.ContainsKey(key))
		{
			m_data.Add(key, value);
		}
		else
		{
			m_data[key] = value;
		}
	}
	
	public string GetString(string key, string defaultValue)
	{
		if (m_data.ContainsKey(key))
			return (string)m_data[key];		
		
		return defaultValue;
	}
	
	public void SetBool(string key, bool value)
	{
		if (!m_data.ContainsKey(key))
		{
			m_data.Add(key, value);
		}
		else
		{
			m_data[key] = value;
		}
	}
	
	public bool GetBool(string key, bool defaultValue)
	{
		if (m_data.ContainsKey(key))
			return (bool)m_data[key];		
		
		return defaultValue;
	}
	
	public void SetDateTime(string key, DateTime dateTime)
	{
		m_data[key] = dateTime;
	}
	
	public DateTime GetDateTime(string key, DateTime defaultValue)
	{
		if (m_data.ContainsKey(key))
			return (DateTime)m_data[key];		
		
		return defaultValue;
	}
	
	public bool Contains(string key)
	{
		return m_data.Contains(key);
	}
	
	/////////////////////////
		
	public int Count
	{
		get
		{			
			return m_data.Count;
		}
	}

	// Only lets the types this store writes be read back from disk.
	private sealed class StoredTypesBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// Type.GetType returns null for a type it cannot find, which matches none of the
			// allowed types and so also ends in the exception.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			
			if (type == typeof(Hashtable) || type == typeof(object[]) || type == typeof(string) ||
			    type == typeof(int) || type == typeof(float) || type == typeof(bool) || type == typeof(DateTime))
				return type;
			
			throw new SerializationException("SGKeyValueStore: unexpected type " + typeName);
		}
	}
}
