/*
 * Builds ShareObject instances for level-up, bonus and purchase events. Each builder fills a
 * string-to-string variable map and picks an image URL under GetImageFolder, then passes both to
 * the ShareObject constructor, which turns them into localized texts. GetImageFolder and GetDomain
 * supply the URL prefix for every image link, and the folder depends on the partner's image size
 * and the current language.
 */
using UnityEngine;

public static class ShareFunctions
{
    /// <summary>
    /// Перечень шаблонов размещаемых на сервере (lvl, no bonus & ads, purchases, artefacts, bonusses, upgrades etc.)
    /// </summary>
    /// <returns></returns>
    public static string GetImageFolder()
    {
        // Small images use one folder for every language; only the Big size has per-language
        // folders.
        var size = PartnerSetup.currentPartnerConfig.shareImageSize;
        var language = LanguageConfig.CurrentLanguage;
        var result = "wallImages50x50/";

        if (size == ShareImageSize.Big)
        {
            switch (language)
            {
                case Language.English:
                case Language.Russian:
                    // The enum name becomes the folder name, so Big with Russian gives GetDomain()
                    // + "public/images/wallImages/Russian/", and any other language falls back to
                    // the English folder.
                    result = "wallImages/" + language + "/";
                    break;
                default:
                    result = "wallImages/" + Language.English + "/";
                    break;
            }
        }

        return GetDomain() + "public/images/" + result;
    }

    /// <summary>
    /// возвращает объект ShareObject с параметрами событий для формирования (с учетом языка);
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static ShareObject GetShareObjectLevelUp(int level)
    {
        DictionaryFixed<string, string> jsonVarLvl = new DictionaryFixed<string, string>();
        jsonVarLvl.Add("level", level.ToString());

        // The picture depends on the highest unlocked campaign, not on the level; the level
        // reaches the texts only through the "level" variable.
        var imageLink = GetImageFolder() + "LevelUp/LevelUp" + ProgressLogic.GetMaxUnlockedCampaign() + ".png";
        // currentHeroLevel is set after the constructor has built the texts, so those texts never
        // read it.
        return new ShareObject(ShareActionTypes.LevelUp, imageLink, jsonVarLvl) { currentHeroLevel = level };
    }


    /// <summary>
    /// возвращает объект ShareObject с параметрами событий бонусов для формирования (с учетом языка);
    /// </summary>
    /// <param name="bonus"></param>
    /// <returns></returns>
    public static ShareObject GetShareObjectBonus(BonusResponse bonus)
    {
        DictionaryFixed<string, string> jsonVar = new DictionaryFixed<string, string>();
        string imageLink = GetImageFolder() + "Bonus/" + bonus.rewardType + ".png";

        // The day is shown one-based, so a bonus.day of 0 becomes "1".
        jsonVar.Add("day", (bonus.day + 1).ToString());

        switch (bonus.rewardType)
        {
            case RewardType.RUBIES:
            case RewardType.GOLD:
            case RewardType.LIFE:
            case RewardType.STARS:
                // Currency rewards read as amount plus localized type name. Reward types not
                // listed here add no bonusAmount variable.
                jsonVar.Add("bonusAmount", bonus.amount + " " + Localization.Get(bonus.rewardType.ToString()));
                break;
            case RewardType.ITEM:
                jsonVar.Add("bonusAmount", Localization.Get(bonus.name));
                // Item rewards replace the Bonus image with the artifact picture named after the
                // item.
                imageLink = GetImageFolder() + "Artifact/" + bonus.name + ".png";
                break;
        }


        switch (bonus.bonusType)
        {
            case BonusType.PER_DAY_CHAINED:
                return new ShareObject(ShareActionTypes.BonusDaily, imageLink, jsonVar);
            case BonusType.REFERRAL:
                return new ShareObject(ShareActionTypes.BonusReferral, imageLink, jsonVar);
            case BonusType.PER_DAY:
                return new ShareObject(ShareActionTypes.BonusPerDay, imageLink, jsonVar);
            case BonusType.ONE_TIME:
                return new ShareObject(ShareActionTypes.BonusOneTime, imageLink, jsonVar);
            case BonusType.VIP:
                return new ShareObject(ShareActionTypes.BonusVip, imageLink, jsonVar);
        }

        // Bonus types not matched above yield null, so callers must check the result.
        return null;
    }

    /// <summary>
    /// возвращает объект ShareObject с параметрами событий покупок для формирования (с учетом языка);
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public static ShareObject GetShareObjectBuyItem(PurchaseKind itemType)
    {
        DictionaryFixed<string, string> jsonVar = new DictionaryFixed<string, string>();

        var item = PartnerSetup.currentPartnerConfig.prices[itemType];
        // Every purchase other than premium_account and no_ads uses the rubies image and the
        // BuyItem action.
        var fileName = PurchaseKind.purchase_rubies.ToString();
        var actionKind = ShareActionTypes.BuyItem;
        if (itemType == PurchaseKind.premium_account)
        {
            fileName = PurchaseKind.premium_account.ToString();
            actionKind = ShareActionTypes.BuyVip;
        }
        else if (itemType == PurchaseKind.no_ads)
        {
            fileName = PurchaseKind.no_ads.ToString();
            actionKind = ShareActionTypes.BuyNoAds;
        }
        else
        {
            // Only these purchases get a "rubies" variable, the sum of base and bonus amounts; for
            // example, 100 + 20 gives "120".
            jsonVar.Add("rubies", (item.baseRubies + item.bonusRubies).ToString());
        }

        string imageLink = GetImageFolder() + "Items/" + fileName + ".png";
        // GetOgJson later reads itemType to add the price and item parameters for purchase
        // actions.
        return new ShareObject(actionKind, imageLink, jsonVar) { itemType = itemType };
    }

    /// <summary>
    /// возвращает путь к серверу
    /// </summary>
    /// <returns></returns>
    public static string GetDomain()
    {
        // The trailing slash lets image links and the Open Graph URL append relative paths
        // directly.
        return "http://content.game.example/cod/egypt/";
    }
}
