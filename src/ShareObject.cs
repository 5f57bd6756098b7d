using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

/// <summary>
/// Содержит данные, необходимые для сообщения о различных событиях в игре (получения бонуса, прокачки плбителя, достижения артефакта прокачки монстра и т.д.)
/// </summary>
public class ShareObject
{
    /// <summary>
    /// Заголовок на картинке, отражает суть события актуальную для заголовка картинки
    /// </summary>
    public string title;
    /// <summary>
    /// Короткое описание события, используется в заголовке поста
    /// </summary>
    public string name;
    /// <summary>
    /// Полное описание события, используется в сообщение поста
    /// </summary>
    public string message;
    /// <summary>
    /// Ссылка на страницу партнера
    /// </summary>
    public string imageHref;
    /// <summary>
    /// Ссылка по которой расположена на сервере картинка используемая в посте, картинка выводится одновременно с сообщением
    /// </summary>
    public string imageUrl;
    /// <summary>
    /// Подпись по под картинкой, отражает суть события актуальную для подписи под картинкой
    /// </summary>
    public string imageText;
    /// <summary>
    /// Ссылка на страницу партнера используется для перехода по внутреннему линку в случаях если это здесь необходимо
    /// </summary>
    public string actionHref;
    /// <summary>
    /// Надпись на кнопке под постом, используется для сообщения реакции игрока на кнопку (цели события: Получить бонус или перейти на страницу партнера и пр.)
    /// </summary>
    public string actionText;
    /// <summary>
    /// Строка формата josn с данными для отправки на сервер (логгирование событий и действий на сервере)
    /// </summary>
    public string json;
    /// <summary>
    /// Действующий эпизод кампании
    /// </summary>
    internal Campaign currentCampaign;
    /// <summary>
    /// Актуальный уровень игрока в кампании
    /// </summary>
    internal int CurrentLevelIndex;
    /// <summary>
    /// Актуальный уровень персонажа игрока
    /// </summary>
    internal int currentHeroLevel;
    /// <summary>
    /// Тип события влияет на тексты для постов
    /// </summary>
    public ShareActionTypes type;
    /// <summary>
    /// Дополнительные данные для составления текста, обычно содержат какие либо имена, технические названия и т.д.
    /// </summary>
    private DictionaryFixed<string, string> textVariables;
    /// <summary>
    /// тип покупаего предмета использовать как фильтр для событий покупок
    /// </summary>
    public PurchaseKind itemType;

    /// <summary>
    /// Конструктор формирующий содержание передаваемых событий, используется для создавния объектов классa;  
    /// </summary>
    /// <param name="action">Тип события влияет на тексты для постов</param>
    /// <param name="imageUrl">Ссылка по которой расположена на сервере картинка используемая в посте, картинка выводится одновременно с сообщением</param>
    /// <param name="textVariables">Дополнительные данные для составления текста, обычно содержат какие либо имена, технические названия и т.д.</param>
    public ShareObject(ShareActionTypes action, string imageUrl, DictionaryFixed<string, string> textVariables)
    {
        // The campaign is read once here and passed to every text builder, so all texts of one
        // post agree on the same campaign even if progress changes later.
        currentCampaign = ProgressLogic.GetMaxUnlockedCampaign();
        this.textVariables = textVariables;

        // The JSON is built from the same substitution values used in the texts, so the server log
        // carries exactly the names and numbers shown to the player.
        var shareJson = new JsonObject(textVariables);
        json = shareJson.ToString();

        // Title and imageText come from the same call but each call picks its own random template,
        // so with several templates they could differ; today every action has at most one title
        // template.
        title = GetShareImageTitle(action, currentCampaign, textVariables);
        name = GetShareName(action, textVariables);
        message = GetShareText(action, currentCampaign, textVariables);
        this.imageUrl = imageUrl;
        imageText = GetShareImageTitle(action, currentCampaign, textVariables);
        actionText = GetShareButtonText(action, currentCampaign, textVariables);
        // Both links point to the partner page; actionHref and imageHref are assigned the same
        // string.
        actionHref = imageHref = The.paymentService.GetPartnerUrl();
        // type is set last, so the text builders above take the action as a parameter rather than
        // reading this field.
        type = action;
    }

    /// <summary>
    /// Indexes the substitution values directly, so a key that was never added is not turned into
    /// null here; callers must ask only for keys the factory method supplied.
    /// </summary>
    public string GetTextVariable(string key)
    {
        return textVariables[key];
    }

    /// <summary>
    /// формирует имя сообщения
    /// </summary>
    /// <param name="action">тип события которое необходимо сообщить на сервре</param>
    /// <param name="campaign">эпизод кампании</param>
    /// <param name="jsonVar">Дополнительные данные для составления текста, обычно содержат какие либо имена, технические названия и т.д.</param>
    /// <returns></returns>
    private static string GetShareText(ShareActionTypes action, Campaign campaign, DictionaryFixed<string, string> jsonVar)
    {
        var randomTextsArray = new List<string>();
        switch (action)
        {
            case ShareActionTypes.BuyVip:
                randomTextsArray.Add(Localization.Get("share_premium_account"));
                break;
            case ShareActionTypes.BuyNoAds:
                randomTextsArray.Add(Localization.Get("share_no_ads"));
                break;
            case ShareActionTypes.BuyItem:
                randomTextsArray.Add(Localization.Get("share_purchase_rubies"));
                break;
            case ShareActionTypes.BonusDaily:
                randomTextsArray.Add(Localization.Get("shareBonusTypePER_DAY_CHAINED"));
                break;
            case ShareActionTypes.BonusReferral:
                randomTextsArray.Add(Localization.Get("shareBonusTypeREFERRAL"));
                break;
            case ShareActionTypes.BonusPerDay:
                randomTextsArray.Add(Localization.Get("shareBonusTypePER_DAY"));
                break;
            case ShareActionTypes.BonusOneTime:
                randomTextsArray.Add(Localization.Get("shareBonusTypeONE_TIME"));
                break;
            case ShareActionTypes.BonusVip:
                randomTextsArray.Add(Localization.Get("shareBonusTypeVIP"));
                break;
            case ShareActionTypes.CollectArtifact:
                randomTextsArray.Add(Localization.Get("shareCollectArtifact01"));
                randomTextsArray.Add(Localization.Get("shareCollectArtifact02"));
                randomTextsArray.Add(Localization.Get("shareCollectArtifact03"));
                randomTextsArray.Add(Localization.Get("shareCollectArtifact04"));
                break;
            case ShareActionTypes.UnlockSpell:
                randomTextsArray.Add(Localization.Get("shareUnlockSpell01"));
                randomTextsArray.Add(Localization.Get("shareUnlockSpell02"));
                randomTextsArray.Add(Localization.Get("shareUnlockSpell03"));
                randomTextsArray.Add(Localization.Get("shareUnlockSpell04"));
                break;
            case ShareActionTypes.UnlockMonster:
                randomTextsArray.Add(Localization.Get("shareUnlockMonster01"));
                randomTextsArray.Add(Localization.Get("shareUnlockMonster02"));
                randomTextsArray.Add(Localization.Get("shareUnlockMonster03"));
                randomTextsArray.Add(Localization.Get("shareUnlockMonster04"));
                randomTextsArray.Add(Localization.Get("shareUnlockMonster05"));
                randomTextsArray.Add(Localization.Get("shareUnlockMonsterNature01"));
                break;
            case ShareActionTypes.UnlockBuilding:
                randomTextsArray.Add(Localization.Get("shareUnlockBuilding01"));
                randomTextsArray.Add(Localization.Get("shareUnlockBuilding02"));
                randomTextsArray.Add(Localization.Get("shareUnlockBuilding03"));
                randomTextsArray.Add(Localization.Get("shareUnlockBuilding04"));
                break;
            case ShareActionTypes.UpgradeMonster:
                randomTextsArray.Add(Localization.Get("shareUpgradeMonster01"));
                break;
            case ShareActionTypes.UpgradeSpell:
                randomTextsArray.Add(Localization.Get("shareUpgradeSpell01"));
                break;
            case ShareActionTypes.UpgradeBuilding:
                randomTextsArray.Add(Localization.Get("shareUpgradeBuilding01"));
                break;
            case ShareActionTypes.LevelUp:
                randomTextsArray.Add(Localization.Get("shareLevelUp01"));
                randomTextsArray.Add(Localization.Get("shareLevelUp02"));
                randomTextsArray.Add(Localization.Get("shareLevelUp03"));
                // Only the first campaign adds two extra templates, giving five level-up variants
                // there and three elsewhere.
                if (campaign == Campaign.FirstCampaign)
                {
                    randomTextsArray.Add(Localization.Get("shareLevelUpHuman01"));
                    randomTextsArray.Add(Localization.Get("shareLevelUpHuman02"));
                }
                break;
            case ShareActionTypes.Win:
                // The key is built from the campaign's name, so each campaign needs its own
                // "shareButtonWin" entry in the localization table or the lookup falls back to
                // whatever Localization.Get returns for an unknown key.
                randomTextsArray.Add(Localization.Get("shareButtonWin" + campaign));
                break;
        }

        return GetRandomText(randomTextsArray, jsonVar);
    }

    /// <summary>
    /// формирует заголовок сообщения
    /// </summary>
    /// <param name="action"></param>
    /// <param name="campaign"></param>
    /// <param name="jsonVar"></param>
    /// <returns></returns>
    private static string GetShareImageTitle(ShareActionTypes action, Campaign campaign, DictionaryFixed<string, string> jsonVar)
    {
        var randomTextsArray = new List<string>();
        switch (action)
        {
            case ShareActionTypes.BonusDaily:
            case ShareActionTypes.BonusReferral:
            case ShareActionTypes.BonusPerDay:
            case ShareActionTypes.BonusOneTime:
            case ShareActionTypes.BonusVip:
                randomTextsArray.Add(Localization.Get("shareTitleBonus"));
                break;
            case ShareActionTypes.CollectArtifact:
                randomTextsArray.Add(Localization.Get("shareTitleCollectArtifact01"));
                break;
            case ShareActionTypes.UnlockMonster:
                randomTextsArray.Add(Localization.Get("shareTitleUnlockMonster01"));
                break;
            case ShareActionTypes.UnlockSpell:
                randomTextsArray.Add(Localization.Get("shareTitleUnlockSpell01"));
                break;
            case ShareActionTypes.UnlockBuilding:
                randomTextsArray.Add(Localization.Get("shareTitleUnlockBuilding01"));
                break;
            case ShareActionTypes.UpgradeMonster:
                randomTextsArray.Add(Localization.Get("shareTitleUpgradeMonster01"));
                break;
            case ShareActionTypes.UpgradeSpell:
                randomTextsArray.Add(Localization.Get("shareTitleUpgradeSpell01"));
                break;
            case ShareActionTypes.UpgradeBuilding:
                randomTextsArray.Add(Localization.Get("shareTitleUpgradeBuilding01"));
                break;
            case ShareActionTypes.LevelUp:
                randomTextsArray.Add(Localization.Get("shareTitleLevelUp01"));
                break;
            case ShareActionTypes.Win:
                return string.Empty;
        }

        return GetRandomText(randomTextsArray, jsonVar);
    }

    /// <summary>
    /// формирует текст кнопки
    /// </summary>
    /// <param name="action"></param>
    /// <param name="campaign"></param>
    /// <param name="jsonVar"></param>
    /// <returns></returns>
    private static string GetShareButtonText(ShareActionTypes action, Campaign campaign, DictionaryFixed<string, string> jsonVar)
    {
        var randomTextsArray = new List<string>();
        switch (action)
        {
            case ShareActionTypes.BonusDaily:
            case ShareActionTypes.BonusReferral:
            case ShareActionTypes.BonusPerDay:
            case ShareActionTypes.BonusOneTime:
            case ShareActionTypes.BonusVip:
                randomTextsArray.Add(Localization.Get("shareButtonBonus"));
                break;
            case ShareActionTypes.CollectArtifact:
                randomTextsArray.Add(Localization.Get("shareButtonCollectArtifact01"));
                break;
            case ShareActionTypes.UnlockMonster:
                randomTextsArray.Add(Localization.Get("shareButtonUnlockMonster01"));
                break;
            case ShareActionTypes.UnlockSpell:
                randomTextsArray.Add(Localization.Get("shareButtonUnlockSpell01"));
                break;
            case ShareActionTypes.UnlockBuilding:
                randomTextsArray.Add(Localization.Get("shareButtonUnlockBuilding01"));
                break;
            case ShareActionTypes.UpgradeMonster:
                randomTextsArray.Add(Localization.Get("shareButtonUpgradeMonster01"));
                break;
            case ShareActionTypes.UpgradeSpell:
                randomTextsArray.Add(Localization.Get("shareButtonUpgradeSpell01"));
                break;
            case ShareActionTypes.UpgradeBuilding:
                randomTextsArray.Add(Localization.Get("shareButtonUpgradeBuilding01"));
                break;
            case ShareActionTypes.LevelUp:
                randomTextsArray.Add(Localization.Get("shareButtonLevelUp01"));
                break;
            case ShareActionTypes.Win:
                randomTextsArray.Add(Localization.Get("shareButtonJoinTheGame"));
                break;
        }

        return GetRandomText(randomTextsArray, jsonVar);
    }

    /// <summary>
    /// Выбирает случайный текст из переданного списка вариантов и заменяет в нем все вхождения переданных переменных
    /// </summary>
    /// <param name="templates">список вариантов текста</param>
    /// <param name="jsonVar">список переменных текста для замены</param>
    /// <returns></returns>
    private static string GetRandomText(List<string> templates, DictionaryFixed<string, string> jsonVar)
    {
        string randomTitleTemplate = string.Empty;

        if (templates.Count > 0)
        {
            randomTitleTemplate = templates[Random.Range(0, templates.Count)];

            // Each placeholder is written as the key wrapped in dollar signs, e.g. key "level"
            // with value "7" turns "$level$" into "7"; placeholders with no matching key stay in
            // the text unchanged.
            foreach (var item in jsonVar)
            {
                randomTitleTemplate = randomTitleTemplate.Replace("$" + item.Key + "$", item.Value);
            }
        }
        else
        {
            Debug.LogWarning("Share text not found");
        }

        return randomTitleTemplate;
    }

    /// <summary>
    /// возвращает параметры переданные в Open Graph формировани через url
    /// </summary>
    /// <returns></returns>
    public string GetOgJson()
    {
        StringBuilder sb = new StringBuilder(512);
        sb.Append("?type=steamdefense:" + GetOgObject());
        if (type == ShareActionTypes.BuyVip
            || type == ShareActionTypes.BuyNoAds
            || type == ShareActionTypes.BuyItem)
        {
            // Price and currency are added only for purchases, because only those objects get
            // itemType set by the purchase factory.
            var price = Payments.GetItemPriceFloat(itemType);
            sb.Append("&price=" + price);
            sb.Append("&currency=USD");
        }
        sb.Append("&image=" + WWW.EscapeURL(imageUrl));
        // Each newline becomes a space plus CRLF before escaping, so the lines stay separated and
        // words do not run together where breaks are dropped.
        sb.Append("&title=" + WWW.EscapeURL(name.Replace("\n", " \r\n")));
        sb.Append("&message=" + WWW.EscapeURL(message.Replace("\n", " \r\n")));

        if (type == ShareActionTypes.BuyVip
            || type == ShareActionTypes.BuyNoAds
            || type == ShareActionTypes.BuyItem)
        {
            sb.Append("&item=" + itemType);
        }

        return sb.ToString();
    }

    /// <summary>
    /// получает параметр площадки, используется в Open Graph для формиврования url
    /// </summary>
    /// <param name="action"></param>
    /// <param name="jsonVar"></param>
    /// <returns></returns>
    private static string GetShareName(ShareActionTypes action, DictionaryFixed<string, string> jsonVar)
    {
        var randomTextsArray = new List<string>();
        switch (action)
        {
            case ShareActionTypes.BuyVip:
                randomTextsArray.Add(Localization.Get("share_premium_account"));
                break;
            case ShareActionTypes.BuyNoAds:
                randomTextsArray.Add(Localization.Get("share_no_ads"));
                break;
            case ShareActionTypes.BuyItem:
                randomTextsArray.Add(Localization.Get("share_purchase_rubies"));
                break;
            case ShareActionTypes.BonusDaily:
                randomTextsArray.Add("$bonusAmount$");
                break;
            case ShareActionTypes.BonusReferral:
                randomTextsArray.Add("$bonusAmount$");
                break;
            case ShareActionTypes.BonusPerDay:
                randomTextsArray.Add("$bonusAmount$");
                break;
            case ShareActionTypes.BonusOneTime:
                randomTextsArray.Add("$bonusAmount$");
                break;
            case ShareActionTypes.BonusVip:
                randomTextsArray.Add("$bonusAmount$");
                break;
            case ShareActionTypes.LevelUp:
                randomTextsArray.Add("$level$");
                break;
            case ShareActionTypes.Win:
                // Win expects a "levelNumber" key in the substitution values; if it is absent the
                // name stays as the literal placeholder.
                randomTextsArray.Add("$levelNumber$");
                break;
            case ShareActionTypes.CollectArtifact:
                randomTextsArray.Add("$artifactName$");
                break;
            case ShareActionTypes.UnlockSpell:
                randomTextsArray.Add("$spellName$");
                break;
            case ShareActionTypes.UnlockMonster:
                randomTextsArray.Add("$unitName$");
                break;
            case ShareActionTypes.UnlockBuilding:
                randomTextsArray.Add("$buildingName$");
                break;
            case ShareActionTypes.UpgradeMonster:
                randomTextsArray.Add("$unitName$");
                break;
            case ShareActionTypes.UpgradeSpell:
                randomTextsArray.Add("$spellName$");
                break;
            case ShareActionTypes.UpgradeBuilding:
                randomTextsArray.Add("$buildingName$");
                break;
        }

        return GetRandomText(randomTextsArray, jsonVar);
    }

    /// <summary>
    /// возвращает Open Graph url на сервере для формирование описаний в фейсбуке (для всех остальных это просто ссылка для перехода на сервер для вывода там страницы)
    /// </summary>
    /// <returns></returns>
    public string GetOgUrl()
    {
        string url = ShareFunctions.GetDomain() + "fb/" + GetOgJson();
        Debug.Log("Url:" + url);
        return url;
    }

    /// <summary>
    /// получает тип событий для Open Graph на сервере
    /// </summary>
    /// <returns></returns>
    public string GetOgObject()
    {
        switch (type)
        {
            case ShareActionTypes.BonusDaily:
                return "bonus";
            case ShareActionTypes.BonusReferral:
                return "bonus";
            case ShareActionTypes.BonusPerDay:
                return "bonus";
            case ShareActionTypes.BonusOneTime:
                return "bonus";
            case ShareActionTypes.BonusVip:
                return "bonus";
            case ShareActionTypes.CollectArtifact:
                return "artifact";
            case ShareActionTypes.UnlockMonster:
                return "troop";
            case ShareActionTypes.UnlockSpell:
                return "weapon";
            case ShareActionTypes.UnlockBuilding:
                return "building";
            case ShareActionTypes.UpgradeMonster:
                return "troop";
            case ShareActionTypes.UpgradeSpell:
                return "weapon";
            case ShareActionTypes.UpgradeBuilding:
                return "building";
            case ShareActionTypes.BuyItem:
                return "rubies";
            case ShareActionTypes.BuyVip:
                return "premium_account";
            case ShareActionTypes.BuyNoAds:
                return "no_ads";
            case ShareActionTypes.LevelUp:
                return "level_up";
            case ShareActionTypes.Win:
                return "level";
            default:
                return null;
        }
    }
}
