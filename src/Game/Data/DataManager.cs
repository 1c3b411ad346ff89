/*
 * Holds the levels of one difficulty in a dictionary keyed by levelId. LoadLevelData refills the
 * dictionary from the difficulty's file through DataHandler. GetLevelData then returns one entry's
 * strings, so LoadLevelData must run first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Data
{
	/// <summary>
	/// 数据管理类
	/// </summary>
	public class DataManager : Singleton<DataManager> 
	{
		private Dictionary<int, LevelDataStruct> _levelDataDic;
		
		void Start()
		{
		}

		public void LoadLevelData(LevelDegree levelDegree)
		{
			if (_levelDataDic != null)
			{
				_levelDataDic.Clear();
			}
			else
			{
				_levelDataDic = new Dictionary<int, LevelDataStruct>();
			}
			string file = GetFileName(levelDegree);
			LevelModel data = Singleton<DataHandler>.Instance.LoadLevelData(file);
			// Dictionary.Add throws if the file contains a duplicate levelId; the reverse order
			// does not change the result.
			for(int i = data.levels.Length - 1; i >= 0; i--)
			{
				_levelDataDic.Add(data.levels[i].levelId, new LevelDataStruct(){library = data.levels[i].library, answer = data.levels[i].answer});
			}
		}

		public LevelDataStruct GetLevelData(int level)
		{
			LevelDataStruct levelData= new LevelDataStruct();
			if (!_levelDataDic.ContainsKey(level))
			{
				Debug.Log("<color=orange>不存在关卡</color> <color=red>" + level + "</color>");
				// A missing level returns the newly created value, with library and answer left
				// unset.
				return levelData;
			}
			levelData.library = _levelDataDic[level].library;
			levelData.answer = _levelDataDic[level].answer;
			return levelData;
		}
		
		private string GetFileName(LevelDegree levelDegree)
		{
			string fileName = "";
			switch (levelDegree)
			{
				case LevelDegree.Easy:
					// These names are resolved under "Data/Level/" by
					// DataHandler.LoadLevelData(string).
					fileName = "ch_easy";
					break;
				case LevelDegree.Medium:
					fileName = "ch_medium";
					break;
				case LevelDegree.Hard:
					fileName = "ch_hard";
					break;
				case LevelDegree.Experd:
					fileName = "ch_experd";
					break;
			}
			return fileName;
		}
		
	}
}
