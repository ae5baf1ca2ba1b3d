/*
 * Saves and restores a GameDataProfile as name, level, timestamp and save file name, in that
 * order, and rebuilds it through a save-data object passed to Load.
 */
using System;
using ES2Internal;

public class ES2UserType_GameDataProfile : ES2Type
{
	public ES2UserType_GameDataProfile() : base(typeof(GameDataProfile)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var objectToSave = (GameDataProfile)obj;
		writer.Write(objectToSave.GetPlayerName());
		writer.Write(objectToSave.GetPlayerLevel());
		// The DateTime is stored as its ToBinary long, which keeps its Kind, and Read turns it
		// back with FromBinary.
		writer.Write(objectToSave.GetTimeStamp().ToBinary ());
		writer.Write(objectToSave.GetSaveFileName());
	}

	public override object Read(ES2Reader reader)
	{
		GameDataProfile data = new GameDataProfile();
		GameDataSaveProfile saveData = new GameDataSaveProfile();
		saveData.PlayerName = reader.Read<string>();
		saveData.PlayerLevel = reader.Read<int>();
		saveData.TimeStamp = System.DateTime.FromBinary (reader.Read<long> ());
		saveData.SaveFileName = reader.Read<string>();
		data.Load(saveData);
		return data;
	}
}
