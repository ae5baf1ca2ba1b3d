// Stand-in for Easy Save 2's internals: the file of tags behind an identifier "file.dat?tag=name".
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ES2Internal
{
	/// <summary>
	/// Keeps the tags of one save file. The file is binary: a count, then for each tag its name,
	/// the length of its data and the data. A file left with no tags is deleted.
	/// </summary>
	internal static class ES2TagFile
	{
		/// <summary>The data of the identifier's tag; throws if the file or the tag is missing.</summary>
		public static byte[] GetTag(string identifier)
		{
			string path;
			string tag;
			Parse(identifier, out path, out tag);
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("ES2: no save file " + path, path);
			}
			byte[] data;
			if (!ReadAll(path).TryGetValue(tag ?? string.Empty, out data))
			{
				throw new KeyNotFoundException("ES2: no tag \"" + tag + "\" in " + path);
			}
			return data;
		}

		/// <summary>Stores the data under the identifier's tag, keeping the file's other tags.</summary>
		public static void SetTag(string identifier, byte[] data)
		{
			string path;
			string tag;
			Parse(identifier, out path, out tag);
			Dictionary<string, byte[]> tags = ReadAll(path);
			tags[tag ?? string.Empty] = data;
			WriteAll(path, tags);
		}

		/// <summary>True if the tag exists, or for an identifier without a tag, the file.</summary>
		public static bool Exists(string identifier)
		{
			string path;
			string tag;
			Parse(identifier, out path, out tag);
			if (tag == null)
			{
				return File.Exists(path);
			}
			return ReadAll(path).ContainsKey(tag);
		}

		/// <summary>Removes the tag, or the whole file for an identifier without a tag.</summary>
		public static void Delete(string identifier)
		{
			string path;
			string tag;
			Parse(identifier, out path, out tag);
			if (tag == null)
			{
				if (File.Exists(path))
				{
					File.Delete(path);
				}
				return;
			}
			Dictionary<string, byte[]> tags = ReadAll(path);
			if (tags.Remove(tag))
			{
				WriteAll(path, tags);
			}
		}

		private static void Parse(string identifier, out string path, out string tag)
		{
			string file = identifier;
			tag = null;
			int query = identifier.IndexOf('?');
			if (query >= 0)
			{
				file = identifier.Substring(0, query);
				foreach (string part in identifier.Substring(query + 1).Split('&'))
				{
					if (part.StartsWith("tag="))
					{
						tag = part.Substring(4);
					}
				}
			}
			path = Path.Combine(Application.persistentDataPath, file);
		}

		private static Dictionary<string, byte[]> ReadAll(string path)
		{
			Dictionary<string, byte[]> tags = new Dictionary<string, byte[]>();
			if (!File.Exists(path))
			{
				return tags;
			}
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string tag = reader.ReadString();
					int length = reader.ReadInt32();
					tags[tag] = reader.ReadBytes(length);
				}
			}
			return tags;
		}

		private static void WriteAll(string path, Dictionary<string, byte[]> tags)
		{
			if (tags.Count == 0)
			{
				if (File.Exists(path))
				{
					File.Delete(path);
				}
				return;
			}
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(tags.Count);
				foreach (KeyValuePair<string, byte[]> pair in tags)
				{
					writer.Write(pair.Key);
					writer.Write(pair.Value.Length);
					writer.Write(pair.Value);
				}
				writer.Flush();
				File.WriteAllBytes(path, stream.ToArray());
			}
		}
	}
}
