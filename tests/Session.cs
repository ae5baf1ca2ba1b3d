using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// One start of the game, as `dotnet run` makes it: the game's assembly is loaded fresh (so its statics start
/// anew), saves go to the given folder, and commands are played through the stand-in player.
/// </summary>
public sealed class Session : IDisposable
{
	private readonly AssemblyLoadContext m_context;
	private readonly Assembly m_game;
	private readonly string m_saveFolder;

	public Session(string saveFolder = null)
	{
		m_saveFolder = saveFolder ?? NewSaveFolder();
		m_context = new AssemblyLoadContext("game", true);
		m_game = m_context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "ThreeDefenders.dll"));
		Type("UnityEngine.Application").GetProperty("persistentDataPath").SetValue(null, m_saveFolder);
		Type("UnityEngine.Random").GetMethod("InitState").Invoke(null, new object[] { 1 });
		Type("UnityEngine.StandalonePlayer").GetMethod("Boot").Invoke(null, null);
	}

	public string SaveFolder { get { return m_saveFolder; } }

	public static string NewSaveFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "td-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// <summary>Plays commands (one a line) and returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		MethodInfo execute = Type("UnityEngine.StandalonePlayer").GetMethod("Execute");
		string output = "";
		foreach (string command in commands)
		{
			try
			{
				output += execute.Invoke(null, new object[] { command });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
		return output;
	}

	/// <summary>A type of the game's assembly by its full name.</summary>
	public Type Type(string name)
	{
		return m_game.GetType(name, true);
	}

	/// <summary>Calls a static method of the game.</summary>
	public object Call(string typeName, string method, params object[] args)
	{
		return Invoke(null, Type(typeName), method, args);
	}

	/// <summary>Calls an instance method (any access) of a game object.</summary>
	public static object Call(object target, string method, params object[] args)
	{
		return Invoke(target, target.GetType(), method, args);
	}

	private static object Invoke(object target, Type type, string method, object[] args)
	{
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		foreach (MethodInfo m in type.GetMethods(all))
		{
			if (m.Name != method || m.GetParameters().Length != args.Length) continue;
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
		throw new MissingMethodException(type.Name, method);
	}

	/// <summary>Reads a field or property (any access) of a game object.</summary>
	public static object Get(object target, string member)
	{
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(member, all | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target);
			PropertyInfo p = t.GetProperty(member, all | BindingFlags.DeclaredOnly);
			if (p != null) return p.GetValue(target);
		}
		throw new MissingMemberException(target.GetType().Name, member);
	}

	public void Dispose()
	{
		m_context.Unload();
	}
}
