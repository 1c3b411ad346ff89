namespace Game.Data
{
	public enum GameEnterType
	{
		New,
		Load
	}

	/// <summary>
	/// 进入游戏场景的难度和方式
	/// </summary>
	public static class GameDefine
	{
		public static LevelDegree curLevelDegree = LevelDegree.Easy;
		public static GameEnterType gameEnterType = GameEnterType.New;
	}
}
