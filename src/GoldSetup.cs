/*
 * Static tables of ruby rewards per campaign: one for the first win of a mission and one paid on
 * every win. Both are filled once in the static constructor. Each entry is a qfloat stored under
 * lfloat, and all five campaigns get the same pair of values.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GoldSetup
{
    static GoldSetup()
	{
        // The two tables differ only in the second qfloat argument, 2 here against 1 in the
        // every-win table.
        RubyRewardForMissionOnce = new Dictionary<Campaign, lfloat>()
        {
            {Campaign.FirstCampaign,new qfloat(1f, 2, 0)},
            {Campaign.SecondCampaign,new qfloat(1f, 2, 0)},
            {Campaign.ThirdCampaign,new qfloat(1f, 2, 0)},
            {Campaign.FourthCampaign,new qfloat(1f, 2, 0)},
            {Campaign.Update,new qfloat(1f, 2, 0)},
        };
        RubyRewardForMissionEveryWin = new Dictionary<Campaign, lfloat>()
        {
            {Campaign.FirstCampaign,new qfloat(1f, 1, 0)},
            {Campaign.SecondCampaign,new qfloat(1f, 1, 0)},
            {Campaign.ThirdCampaign,new qfloat(1f, 1, 0)},
            {Campaign.FourthCampaign,new qfloat(1f, 1, 0)},
            {Campaign.Update,new qfloat(1f, 1, 0)},
        };
	}
    static public Dictionary<Campaign, lfloat> RubyRewardForMissionOnce;
    static public Dictionary<Campaign, lfloat> RubyRewardForMissionEveryWin;
}
