/*
 * Serializable container of a string-to-bool map for intervention data.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameDataSaveInterventions {
	public Dictionary<string, bool> InterventionsDict;
	
	public GameDataSaveInterventions() {
	}
}
