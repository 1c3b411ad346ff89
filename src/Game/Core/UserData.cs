/*
 * Exposes the player's id, account, password and coin count as properties backed directly by
 * PlayerPrefs keys. Each get reads storage and each set writes it, with no cached copy. The
 * defaults are -1 for the id, empty strings for the account and password, and 100 coins.
 */
using PreviewLabs;

namespace Game.Core
{
	/// <summary>
	/// 玩家数据
	/// </summary>
	public class UserData : Singleton<UserData>
	{
		/// <summary>
		/// ID
		/// </summary>
		public int PlayerId
		{
			get
			{
				return PlayerPrefs.GetInt("PlayerId", -1);
			}
			set
			{
				PlayerPrefs.SetInt("PlayerId", value);
			}
		}
		
		/// <summary>
		/// 账号
		/// </summary>
		public string Account
		{
			get
			{
				return PlayerPrefs.GetString("Account", "");
			}
			set
			{
				PlayerPrefs.SetString("Account", value);
			}
		}
		
		/// <summary>
		/// 密码
		/// </summary>
		public string PassWord
		{
			get
			{
				return PlayerPrefs.GetString("PassWord", "");
			}
			set
			{
				PlayerPrefs.SetString("PassWord", value);
			}
		}
		
		/// <summary>
		/// 金币
		/// </summary>
		public int Coin
		{
			get
			{
				return PlayerPrefs.GetInt("Coin", 100);
			}
			set
			{
				PlayerPrefs.SetInt("Coin", value);
			}
		}
		


	}
}
