/*
 * Lazily created singleton that decides which gift the win page offers.
 */
using Foundation;
using System;

public class GiftManager
{
    private static GiftManager instance;
    public static GiftManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GiftManager();
            }
            return instance;
        }
    }

    public bool IsShowRewardButton(int level)
    {
        return false;
    }

    public GiftType GetWinpageGiftType(int displayLevel)
    {
        if(displayLevel >= 12)
        {
            // Range(0, 100) yields an int from 0 to 99, so values 0–29 give SpinReward, about 30%
            // of wins from display level 12 up; lower levels always get Coin.
            var value = UnityEngine.Random.Range(0, 100);
            if(value < 30)
            {
                return GiftType.SpinReward;
                
            }else
            {
                return GiftType.Coin;
            }
        }

        return GiftType.Coin;
    }
}
