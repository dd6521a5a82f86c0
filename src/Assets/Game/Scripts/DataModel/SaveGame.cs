	/*
	 * Stores game progress in PlayerPrefs under string keys: one total score, five world-location
	 * unlock flags, and for each level a score, an unlock flag and five orb flags. SaveGame keeps
	 * an in-memory snapshot of these, while SaveLevelData reads one level's keys in its
	 * constructor and writes them back through its static SetDataForLevel. Writes go straight to
	 * PlayerPrefs, and the snapshot is refreshed afterwards by calling LoadLevelData again, which
	 * is why SetDataForLevel, Save and Reset all end with a reload. The unlock methods walk the
	 * levels in s_LevelOrder order, mark one level unlocked and unlock the world location that
	 * level belongs to.
	 */
	#region UsingDirectivesAndNamespace

using System;

using UnityEngine;

using Object = UnityEngine.Object;

#pragma warning disable 0067	// event never used warning

	#endregion

	public class SaveGame
	{
		/// <summary>
		/// Mirrors the "SaveGame_TotalScore" key; it is read in the constructor and written only
		/// through the totalScore setter.
		/// </summary>
		private int m_TotalScore = 0;
		/// <summary>
		/// Slot i belongs to the WorldLocation whose numeric value is i + 1, a mapping that
		/// LoadLevelData and UnlockLocation both rely on.
		/// </summary>
		private bool[] m_UnlockedLocations = new bool[5];
		
		/// <summary>
		/// Save and Reset check this flag and load first when it is false, so they never work on an
		/// array of nulls.
		/// </summary>
		public bool isLevelDataLoaded = false;
		/// <summary>
		/// Slot i holds the data for s_LevelOrder[i]. Every slot stays null until LoadLevelData
		/// runs.
		/// </summary>
		public SaveLevelData[] savedLevelData = new SaveLevelData[s_NumberOfLevels];
		private static int s_NumberOfLevels = 18;
		public static Level s_FinalLevel = Level.China;
		/// <summary>
		/// The position in this array is the play order used by GetIndexForLevel and both unlock
		/// methods. LoadLevelData indexes it once for each savedLevelData slot, so its length must
		/// match s_NumberOfLevels (18).
		/// </summary>
		public static Level[] s_LevelOrder = new Level[]{	Level.UK, Level.Netherlands, Level.France, Level.USA, Level.Germany, 
															Level.China, Level.Belgium, Level.Brazil, Level.Czech, Level.Finland, 
															Level.Japan, Level.SouthAfrica, Level.SouthKorea, Level.Spain, Level.Sweden, 
															Level.Switzerland, Level.Taiwan, Level.Ukraine};
		
		#region Constructors

		/// <summary>
		/// The total score is always read here, but the level and location data are read only when
		/// withLevelData is true; otherwise savedLevelData stays all null.
		/// </summary>
		public SaveGame(bool withLevelData)
		{
			m_TotalScore = PlayerPrefs.GetInt("SaveGame_TotalScore", 0);
			
			if (withLevelData == true)
			{
				LoadLevelData();
			}
		}
		
		#endregion
		
		public void LoadLevelData()
		{
			isLevelDataLoaded = true;
			
			for (int i = 0; i < m_UnlockedLocations.Length; ++i)
			{
				// A stored value of 1 means unlocked, and any other value, including a missing
				// key, means locked. For i = 0 the key is built from the name of WorldLocation 1.
				m_UnlockedLocations[i] = (PlayerPrefs.GetInt("SaveGame_Location_" + ((WorldLocation)(i + 1)).ToString() + "Unlocked", 0) == 1);
			}
			
			for (int i = 0; i < savedLevelData.Length; ++i)
			{
				// Each pass builds fresh objects from PlayerPrefs and replaces the old ones, so
				// any SaveLevelData reference a caller still holds goes stale, and edits made to
				// it are not saved.
				savedLevelData[i] = new SaveLevelData(s_LevelOrder[i]);
			}
		}
		
		public void Save()
		{
			if (isLevelDataLoaded == false)
			{
				LoadLevelData();
			}

			// The self-assignment goes through the setter, so the current score is written back to
			// its key.
			totalScore = totalScore;
			
			for (int i = 0; i < savedLevelData.Length; ++i)
			{
				if (savedLevelData[i] != null)
				{
					SaveLevelData.SetDataForLevel(savedLevelData[i].level, savedLevelData[i].levelScore, savedLevelData[i].orbsCollected, savedLevelData[i].levelUnlocked);
				}
				else
				{
					// A slot that a caller has set to null is written out as locked, with a score
					// of 0 and no orbs collected.
					SaveLevelData.SetDataForLevel(s_LevelOrder[i], 0, new bool[5], false);
				}
			}
			
			// Reloading makes the snapshot match exactly what was just written.
			LoadLevelData();
		}
		
		/// <summary>
		/// Each SetDataForLevel call in the loop reloads all 18 levels, and the location keys are
		/// then cleared one by one, so afterwards every level and every location is locked.
		/// </summary>
		public void Reset()
		{
			if (isLevelDataLoaded == false)
			{
				LoadLevelData();
			}
			
			totalScore = 0;
			
			for (int i = 0; i < savedLevelData.Length; ++i)
			{
				SetDataForLevel(s_LevelOrder[i], 0, new bool[5], false);
			}
			
			// These are the same keys LoadLevelData reads, spelled out here by name rather than
			// built from an index.
			PlayerPrefs.SetInt("SaveGame_Location_" + WorldLocation.Europe.ToString() + "Unlocked", 0);
			PlayerPrefs.SetInt("SaveGame_Location_" + WorldLocation.NorthAmerica.ToString() + "Unlocked", 0);
			PlayerPrefs.SetInt("SaveGame_Location_" + WorldLocation.Asia.ToString() + "Unlocked", 0);
			PlayerPrefs.SetInt("SaveGame_Location_" + WorldLocation.SouthAmerica.ToString() + "Unlocked", 0);
			PlayerPrefs.SetInt("SaveGame_Location_" + WorldLocation.Africa.ToString() + "Unlocked", 0);
			LoadLevelData();
		}
		
		#region Accessors & Mutators

		/// <summary>
		/// Linear search through the play order. It returns -1 for a level that is not in
		/// s_LevelOrder.
		/// </summary>
		public int GetIndexForLevel(Level level)
		{
			for (int i = 0; i < s_LevelOrder.Length; ++i)
			{
				if (level == s_LevelOrder[i])
				{
					return i;
				}
			}
			
			return -1;
		}
		
		/// <summary>
		/// Returns null when the level is not in the play order, and also when the level data has
		/// not been loaded yet, because the slot is then still null.
		/// </summary>
		public SaveLevelData GetDataForLevel(Level level)
		{
			int ix = GetIndexForLevel(level);
			
			if (ix != -1)
			{
				return savedLevelData[ix];
			}
			
			return null;
		}
		
		/// <summary>
		/// Writes the values through and then reloads, so earlier SaveLevelData references no
		/// longer reflect what is stored.
		/// </summary>
		public void SetDataForLevel(Level level, int score, bool[] orbsCollected, bool unlocked)
		{
			SaveLevelData.SetDataForLevel(level, score, orbsCollected, unlocked);
			LoadLevelData();
		}

		public void UnlockLocation(WorldLocation location)
		{
			// Example: the location with value 1 goes into slot 0. A value outside 1 to 5 makes
			// the array index go out of range.
			m_UnlockedLocations[(int)location - 1] = true;
			PlayerPrefs.SetInt("SaveGame_Location_" + location.ToString() + "Unlocked", 1);
		}
		
		/// <summary>
		/// Finds currentLevel and picks the entry after it. For example, UK at index 0 leads to
		/// Netherlands, which is then unlocked together with Europe. If currentLevel is the last
		/// entry (Ukraine), it is returned as it is and nothing gets unlocked. If it is not found,
		/// UK is picked. The level data must already be loaded, because GetDataForLevel is
		/// dereferenced.
		/// </summary>
		public Level GetNextLevelAndUnlock(Level currentLevel)
		{
			Level returnLevel = Level.UK;
			
			for (int i = 0; i < savedLevelData.Length; ++i)
			{
				if (savedLevelData[i] != null)
				{
					if (savedLevelData[i].level == currentLevel && (i + 1) < savedLevelData.Length)
					{
						returnLevel = savedLevelData[i + 1].level;
						break;
					}
					else if (savedLevelData[i].level == currentLevel && (i + 1) == savedLevelData.Length)
					{
						return currentLevel;
					}
				}
			}
			
			SetDataForLevel(returnLevel, GetDataForLevel(returnLevel).levelScore, GetDataForLevel(returnLevel).orbsCollected, true);	// an already played next level keeps its play
			// Every one of the 18 levels in s_LevelOrder appears in exactly one case, so each
			// unlock also unlocks one region.
			switch (returnLevel)
			{
			case Level.Belgium:
			case Level.Czech:
			case Level.Finland:
			case Level.France:
			case Level.Germany:
			case Level.Netherlands:
			case Level.Spain:
			case Level.Sweden:
			case Level.Switzerland:
			case Level.UK:
			case Level.Ukraine:
				UnlockLocation(WorldLocation.Europe);
				break;
			case Level.China:
			case Level.Japan:
			case Level.SouthKorea:
			case Level.Taiwan:
				UnlockLocation(WorldLocation.Asia);
				break;
			case Level.Brazil:
				UnlockLocation(WorldLocation.SouthAmerica);
				break;
			case Level.SouthAfrica:
				UnlockLocation(WorldLocation.Africa);
				break;
			case Level.USA:
				UnlockLocation(WorldLocation.NorthAmerica);
				break;
			}

			return returnLevel;
		}
		
		/// <summary>
		/// Scans in play order and stops at the first locked level. Example: UK and Netherlands are
		/// unlocked and France is locked, so France and Europe get unlocked. On a fresh save this
		/// picks UK. If every level is already unlocked, the loop ends on the last level, which is
		/// simply unlocked again.
		/// </summary>
		public Level UnlockNextLevel()
		{
			Level nextLevel = Level.UK;
			
			for (int i = 0; i < savedLevelData.Length; ++i)
			{
				if (savedLevelData[i] != null)
				{
					nextLevel = savedLevelData[i].level;
						
					if (savedLevelData[i].levelUnlocked == false)
					{
						break;
					}
				}
			}
			
			SetDataForLevel(nextLevel, GetDataForLevel(nextLevel).levelScore, GetDataForLevel(nextLevel).orbsCollected, true);	// an already played level keeps its play
			switch (nextLevel)
			{
			case Level.Belgium:
			case Level.Czech:
			case Level.Finland:
			case Level.France:
			case Level.Germany:
			case Level.Netherlands:
			case Level.Spain:
			case Level.Sweden:
			case Level.Switzerland:
			case Level.UK:
			case Level.Ukraine:
				UnlockLocation(WorldLocation.Europe);
				break;
			case Level.China:
			case Level.Japan:
			case Level.SouthKorea:
			case Level.Taiwan:
				UnlockLocation(WorldLocation.Asia);
				break;
			case Level.Brazil:
				UnlockLocation(WorldLocation.SouthAmerica);
				break;
			case Level.SouthAfrica:
				UnlockLocation(WorldLocation.Africa);
				break;
			case Level.USA:
				UnlockLocation(WorldLocation.NorthAmerica);
				break;
			}
			
			return nextLevel;
		}
		
		/// <summary>
		/// The setter persists immediately, with no separate Save call needed.
		/// </summary>
		public int totalScore { get { return m_TotalScore; }
		    set
		    {
				m_TotalScore = value;
				PlayerPrefs.SetInt("SaveGame_TotalScore", m_TotalScore);
			}
		}

		/// <summary>
		/// Returns the live array, so a caller that writes into it changes the in-memory flags
		/// without touching PlayerPrefs.
		/// </summary>
		public bool[] unlockedLocations {
			get {
				return m_UnlockedLocations;
			}
		}
		
		/// <summary>
		/// Debug text only; slots that are still null are skipped.
		/// </summary>
		public override string ToString()
		{
			string debugText = string.Empty;
			debugText += "Saved Data\n";
			debugText += "Total Score: " + totalScore + "\n";
			debugText += "Levels:\n\n";
			for (int i = 0; i < savedLevelData.Length; ++i)
			{
				if (savedLevelData[i] != null)
				{
					debugText += "\t" + savedLevelData[i].ToString() + "\n";
				}
			}
			
			return debugText;
		}
		
		#endregion
	}
	
	public class SaveLevelData
	{
		public Level level = Level.China;
		public bool levelUnlocked = false;
		public int levelScore = 0;
		public bool[] orbsCollected = new bool[5];
		
		/// <summary>
		/// Missing keys default to locked, a score of 0 and no orbs collected.
		/// </summary>
		public SaveLevelData(Level level_)
		{
			level = level_;
			levelUnlocked = (PlayerPrefs.GetInt("SaveGame_Level_" + level.ToString() + "_isUnlocked", 0) == 1);
			levelScore = PlayerPrefs.GetInt("SaveGame_Level_" + level.ToString() + "_Score", 0);
			
			for (int i = 0; i < orbsCollected.Length; ++i)
			{
				// Example: for UK and i = 0 the key is "SaveGame_Level_UK_Orb1Collected". Orb
				// numbers in the keys run from 1 to 5.
				orbsCollected[i] = (PlayerPrefs.GetInt("SaveGame_Level_" + level.ToString() + "_Orb" + (i + 1) + "Collected", 0) == 1);
			}
		}

		/// <summary>
		/// The length of orbsCollected_ decides how many orb keys are written. A shorter array
		/// leaves the higher orb keys untouched.
		/// </summary>
		public static void SetDataForLevel(Level level_, int levelScore_, bool[] orbsCollected_, bool unlocked)
		{
			PlayerPrefs.SetInt("SaveGame_Level_" + level_.ToString() + "_isUnlocked", unlocked ? 1 : 0);
			PlayerPrefs.SetInt("SaveGame_Level_" + level_.ToString() + "_Score", levelScore_);
			
			for (int i = 0; i < orbsCollected_.Length; ++i)
			{
				PlayerPrefs.SetInt("SaveGame_Level_" + level_.ToString() + "_Orb" + (i + 1) + "Collected", orbsCollected_[i] ? 1 : 0);
			}
		}
		
		public override string ToString()
		{
			string debugText = string.Empty;
			debugText += "Level: " + level.ToString() + "\n";
			debugText += "Unlocked: " + levelUnlocked + "\n";
			debugText += "Score: " + levelScore + "\n";
			for (int i = 0; i < orbsCollected.Length; ++i)
			{
				debugText += "Orb " + (i + 1) + " Collected: " + orbsCollected[i] + "\n";
			}
			
			return debugText;
		}
	}
