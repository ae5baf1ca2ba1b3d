/*
 * Saves and restores a GameDataPlayer as eight values in a fixed sequence: name, level,
 * experience, both currencies, skill levels, owned weapon IDs and the equipped weapon. Read
 * refills a save-data object in that same order, then hands it to Load.
 */
using ES2Internal;
using UnityEngine;

public class ES2UserType_GameDataPlayer : ES2Type
{
	public ES2UserType_GameDataPlayer() : base(typeof(GameDataPlayer)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var objectToSave = (GameDataPlayer)obj;
		writer.Write(objectToSave.GetPlayerName());
		writer.Write(objectToSave.GetLevel());
		writer.Write(objectToSave.GetExperience());
		// Currencies are written soft first, then hard, one int each, and Read relies on that
		// order.
		writer.Write(objectToSave.GetCurrency(ECurrencyType.SoftCurrency));
		writer.Write(objectToSave.GetCurrency(ECurrencyType.HardCurrency));
		writer.Write(objectToSave.GetAllSkillLevels());
		writer.Write(objectToSave.GetAllWeaponIDs());
		writer.Write(objectToSave.GetEquippedWeaponID());
	}

	public override object Read(ES2Reader reader)
	{
		GameDataPlayer data = new GameDataPlayer();
		GameDataSavePlayer saveData = new GameDataSavePlayer();
		saveData.PlayerName = reader.Read<string>();
		saveData.Level = reader.Read<int>();
		saveData.Experience = reader.Read<int>();
		saveData.SoftCurrency = reader.Read<int>();
		saveData.HardCurrency = reader.Read<int>();
		saveData.SkillLevels = reader.ReadDictionary<int,int>();
		saveData.WeaponIDs = reader.ReadList<int>();
		saveData.EquippedWeaponID = reader.Read<int>();
		data.Load(saveData);
		return data;
	}
}
