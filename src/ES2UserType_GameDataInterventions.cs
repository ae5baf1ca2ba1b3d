/*
 * Saves a GameDataInterventions as one string-to-bool dictionary and rebuilds it by loading that
 * dictionary into a new instance through a save-data object.
 */
using ES2Internal;
using UnityEngine;

public class ES2UserType_GameDataInterventions : ES2Type
{
	public ES2UserType_GameDataInterventions() : base(typeof(GameDataInterventions)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var objectToSave = (GameDataInterventions)obj;
		writer.Write(objectToSave.GetDataDictionary());
	}

	public override object Read(ES2Reader reader)
	{
		GameDataInterventions data = new GameDataInterventions();
		GameDataSaveInterventions saveData = new GameDataSaveInterventions();
		// Key and value types must match those of the dictionary that Write stored.
		saveData.InterventionsDict = reader.ReadDictionary<string, bool>();
		data.Load(saveData);
		return data;
	}
}
