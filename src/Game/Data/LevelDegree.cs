namespace Game.Data
{
	/// <summary>
	/// 难度，按int保存
	/// </summary>
	public enum LevelDegree
	{
		Easy,
		Medium,
		Hard,
		Experd
	}
}
