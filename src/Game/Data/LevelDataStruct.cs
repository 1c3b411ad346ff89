namespace Game.Data
{
	/// <summary>
	/// 关卡数据：题目（0为空格）和答案
	/// </summary>
	public struct LevelDataStruct
	{
		public string library;
		public string answer;
	}
}
