/*
 * Loads level JSON TextAssets from Resources and parses them into LevelModel with JsonUtility.
 */
using UnityEngine;

namespace Game.Data
{
	public class DataHandler : Singleton<DataHandler> 
	{
		public void WriteData()
		{


		}

		public LevelModel LoadLevelData(int level)
		{
			// This overload always reads from the Easy folder; level 3 loads
			// "Data/Level/Easy/level_3".
			TextAsset levelData = Resources.Load<TextAsset>("Data/Level/Easy/level_" + level);
			return JsonUtility.FromJson<LevelModel>(levelData.text);
		}

		public LevelModel LoadLevelData(string fileName)
		{
			TextAsset levelData = Resources.Load<TextAsset>("Data/Level/" + fileName);
			return JsonUtility.FromJson<LevelModel>(levelData.text);
		}




	}
}
