/*
 * JSON shape of a level file: a levels array with puzzle, answer and id.
 */
using System;

namespace Game.Data
{
	[Serializable]
	public class LevelModel
	{
		public Levels[] levels;
	}
	
	[Serializable]
	public class Levels
	{
		public string library;
		public string answer;
		public int levelId;
	}
}
