// Stand-in for Easy Save 2's static ES2 class: values saved by tag in files under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ES2Internal;

/// <summary>
/// Saves and loads values addressed as "file.dat?tag=name" in Application.persistentDataPath.
/// One file holds many tags; user types are written by the ES2Type registered for them.
/// </summary>
public static class ES2
{
	private static readonly Dictionary<Type, ES2Type> s_types = new Dictionary<Type, ES2Type>();

	/// <summary>True once Init has registered the user types.</summary>
	public static bool initialised { get; private set; }

	/// <summary>
	/// Registers one instance of every non-abstract ES2Type subclass in the loaded assemblies,
	/// by the type it handles.
	/// </summary>
	public static void Init()
	{
		s_types.Clear();
		Assembly own = typeof(ES2Type).Assembly;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			if (assembly != own && !References(assembly, own))
			{
				continue;
			}
			foreach (Type type in LoadableTypes(assembly))
			{
				if (type.IsAbstract || !type.IsSubclassOf(typeof(ES2Type)) || type.GetConstructor(Type.EmptyTypes) == null)
				{
					continue;
				}
				ES2Type es2Type = (ES2Type)Activator.CreateInstance(type);
				s_types[es2Type.type] = es2Type;
			}
		}
		initialised = true;
	}

	/// <summary>Saves param under the identifier's tag, replacing that tag and keeping the others.</summary>
	public static void Save<T>(T param, string identifier)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			new ES2Writer(new BinaryWriter(stream)).Write<T>(param);
			ES2TagFile.SetTag(identifier, stream.ToArray());
		}
	}

	/// <summary>Saves a list under the identifier's tag.</summary>
	public static void Save<T>(List<T> param, string identifier)
	{
		Save<List<T>>(param, identifier);
	}

	/// <summary>Loads the value under the identifier's tag; throws if it is missing.</summary>
	public static T Load<T>(string identifier)
	{
		return Reader(identifier).Read<T>();
	}

	/// <summary>Loads the list under the identifier's tag; throws if it is missing.</summary>
	public static List<T> LoadList<T>(string identifier)
	{
		return Reader(identifier).ReadList<T>();
	}

	/// <summary>True if the tag exists, or for an identifier without a tag, the file.</summary>
	public static bool Exists(string identifier)
	{
		return ES2TagFile.Exists(identifier);
	}

	/// <summary>Removes the tag (a file left with no tags is deleted), or the whole file without a tag.</summary>
	public static void Delete(string identifier)
	{
		ES2TagFile.Delete(identifier);
	}

	/// <summary>The registered ES2Type for a type, or null. Runs Init first if it has not run.</summary>
	internal static ES2Type GetES2Type(Type type)
	{
		if (!initialised)
		{
			Init();
		}
		ES2Type es2Type;
		s_types.TryGetValue(type, out es2Type);
		return es2Type;
	}

	private static ES2Reader Reader(string identifier)
	{
		byte[] data = ES2TagFile.GetTag(identifier);
		return new ES2Reader(new BinaryReader(new MemoryStream(data)));
	}

	private static bool References(Assembly assembly, Assembly target)
	{
		string name = target.GetName().Name;
		foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
		{
			if (reference.Name == name)
			{
				return true;
			}
		}
		return false;
	}

	private static IEnumerable<Type> LoadableTypes(Assembly assembly)
	{
		try
		{
			return assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException e)
		{
			List<Type> types = new List<Type>();
			foreach (Type type in e.Types)
			{
				if (type != null)
				{
					types.Add(type);
				}
			}
			return types;
		}
	}
}
