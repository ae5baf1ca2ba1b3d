/*
 * Saves and loads values through ES2 calls, using per-tag identifiers made of the file name with
 * .dat, then ?tag= and the tag. A null value deletes that tag's entry instead of saving. Loading a
 * missing tag returns default(T), or null for a list.
 */
using System.Collections.Generic;

using UnityEngine;

public class SGSaveFile
{
    private const string FILE_EXTENSION = ".dat";

    private string m_fileName;

    /////////////

    public SGSaveFile(string fileName)
    {
        m_fileName = fileName + FILE_EXTENSION;
    }

    public void Save<T>(string tag, T param)
    {
		if (param != null)
			ES2.Save<T>(param, GetIdentifierName(tag));
		else
			ES2.Delete(GetIdentifierName(tag));
    }

    public void Save<T>(string tag, List<T> param)
    {
		if (param != null)
			ES2.Save<T>(param, GetIdentifierName(tag));
		else
			ES2.Delete(GetIdentifierName(tag));
    }

    public T Load<T>(string tag)
    {
		if (ES2.Exists(GetIdentifierName(tag)))
			return ES2.Load<T>(GetIdentifierName(tag));

		return default(T);
    }

    public List<T> LoadList<T>(string tag)
    {
		if (ES2.Exists(GetIdentifierName(tag)))
			return ES2.LoadList<T>(GetIdentifierName(tag));

		return null;
    }
	
	public void Delete()
	{		
		ES2.Delete(m_fileName);
	}
	
	public static void Delete(string fileName)
	{
		ES2.Delete(fileName);
	}

    private string GetIdentifierName(string tag)
    {
        // For example, file name "player" and tag "score" give "player.dat?tag=score".
        return m_fileName + "?tag=" + tag;
    }
}
