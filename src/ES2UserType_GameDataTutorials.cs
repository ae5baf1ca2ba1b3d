/*
 * Saves tutorial state as a single string-to-bool dictionary and rebuilds a GameDataTutorials by
 * loading that dictionary through a save-data object.
 */
using ES2Internal;
using UnityEngine;

public class ES2UserType_GameDataTutorials : ES2Type
{
	public ES2UserType_GameDataTutorials() : base(typeof(GameDataTutorials)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var objectToSave = (GameDataTutorials)obj;
		writer.Write(objectToSave.GetDataDictionary());
	}

	public override object Read(ES2Reader reader)
	{
		GameDataTutorials data = new GameDataTutorials();
		GameDataSaveTutorials saveData = new GameDataSaveTutorials();
		// This must mirror the single Write call, with the same key and value types.
		saveData.TutorialsDict = reader.ReadDictionary<string, bool>();
		data.Load(saveData);
		return data;
	}
}
