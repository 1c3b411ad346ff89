namespace RedefineDef
{
	public enum PayableType
	{
		Coin,
		Bundle,
		NoAds
	}
}
