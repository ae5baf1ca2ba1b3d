/*
 * Saves and restores GameDataSettings as two volumes followed by two mute flags, setting the
 * properties directly instead of going through a save-data object.
 */
using ES2Internal;

public class ES2UserType_GameDataSettings : ES2Type
{
	public ES2UserType_GameDataSettings() : base(typeof(GameDataSettings)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var objectToSave = (GameDataSettings)obj;
		writer.Write(objectToSave.MusicVolume);
		writer.Write(objectToSave.SFXVolume);
		writer.Write(objectToSave.IsMusicMuted);
		writer.Write(objectToSave.IsSfxMuted);
	}

	public override object Read(ES2Reader reader)
	{
		// Object initializer assignments run top to bottom, so the reads follow the write order.
		return new GameDataSettings
		{
			MusicVolume = reader.Read<float>(),
			SFXVolume = reader.Read<float>(),
			IsMusicMuted = reader.Read<bool>(),
			IsSfxMuted = reader.Read<bool>()
		};
	}
}
