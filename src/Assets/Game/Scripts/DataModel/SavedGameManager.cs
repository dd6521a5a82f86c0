	/*
	 * Lazily created singleton that owns the current SaveGame and loads it from PlayerPrefs on
	 * construction.
	 */
	#region UsingDirectivesAndNamespace

using System;

using UnityEngine;

using Object = UnityEngine.Object;

#pragma warning disable 0067	// event never used warning

	#endregion

	public class SavedGameManager
	{
		private static SavedGameManager s_Inst = null;
		public static SavedGameManager Inst {
			get {
				if (s_Inst == null)
				{
					s_Inst = new SavedGameManager();
				}
				
				return s_Inst;
			}
		}
		
		public SaveGame currentSave = null;
		
		#region Constructors
		
		/// <summary>
		/// On a cleared save, UnlockNextLevel picks UK because it is the first locked level in play
		/// order.
		/// </summary>
		public SavedGameManager()
		{
			LoadSaveGame();
			
			// The saved data may have been cleared, so make sure
			// the first level is unlocked
			SaveLevelData levelData = currentSave.GetDataForLevel(Level.UK);
			
			if (levelData.levelUnlocked == false)
			{
				currentSave.UnlockNextLevel();
			}
		}
		
		#endregion
		
		public void LoadSaveGame()
		{
			currentSave = new SaveGame(true);
			currentSave.LoadLevelData();
		}
		
		public void SaveGame(SaveGame saveGame)
		{
			saveGame.Save();
		}
		
		public void ResetData()
		{
			currentSave.Reset();
			// After Reset every level is locked, so this unlocks UK and Europe again before the
			// static flag on InfoOrbsMenu is raised.
			currentSave.UnlockNextLevel();
			
			InfoOrbsMenu.s_NeedsUpdate = true;
		}
	}
