/*
 * Holds a player's saved progress (artifacts keyed by integer id, a CampaignProgress per Campaign,
 * and pint booster values per SpellKind) and converts it to and from Boomlagoon JSON.
 * DeserializeJson and SerializeJson walk the same three sections. Each section and each entry is
 * wrapped in PintHelper.PushMemberName/PopMemberName, so nested serializers run with the current
 * member path on that shared stack. Save slots are also summarized as text:
 * GetPackedNiceDescription writes time, device and completed-level count, and IsBetterThan
 * compares two saves by completed levels.
 */
using System;
using UnityEngine;

public class Progress
{
    public DictionaryFixed<int, Artifact> Artifacts = new DictionaryFixed<int, Artifact>();
    public DictionaryFixed<Campaign, CampaignProgress> ProgressByCampaign = new DictionaryFixed<Campaign, CampaignProgress>();
    public DictionaryFixed<SpellKind, pint> Boosters = new DictionaryFixed<SpellKind, pint>();
    public Progress()
    {
    }

    /// <summary>
    /// Creates and stores an empty CampaignProgress on first request, so callers get the instance
    /// kept in ProgressByCampaign and their changes stay in this save.
    /// </summary>
    public CampaignProgress GetCampaignProgress(Campaign campaign)
    {
        CampaignProgress progress;
        if (!ProgressByCampaign.TryGetValue(campaign, out progress))
        {
            progress = new CampaignProgress();
            ProgressByCampaign.Add(campaign, progress);
        }
        return progress;
    }

    public static Progress Deserialize(string s)
    {
        return DeserializeJson(Boomlagoon.JSON.JsonObject.Parse(s));
    }

    public static Progress DeserializeJson(Boomlagoon.JSON.JsonObject source)
    {
        // A null source gives a null Progress rather than a default one; a missing section keeps
        // the empty dictionary built by the constructor.
        if (source == null)
            return null;
        var res = new Progress();
        // Each PushMemberName is paired with a PopMemberName below, so on normal return the
        // member-name stack is back where it started.
        PintHelper.PushMemberName("Artifacts");
        var listObject = source.GetObject("Artifacts");
        if (listObject != null)
        {
            res.Artifacts = new DictionaryFixed<int, Artifact>();
            foreach (var pair in listObject)
            {
                int id;
                // A leading '+' is stripped before parsing, and a key that still fails to parse
                // leaves id at 0, so "+12" maps to 12 and "abc" to 0.
                int.TryParse(pair.Key.TrimStart(new char[] { '+' }), out id);
                PintHelper.PushMemberName(id.ToString());
                var value = Artifact.DeserializeJson(pair.Value.Obj);
                PintHelper.PopMemberName();
                res.Artifacts.Add(id, value);
            }
        }
        PintHelper.PopMemberName();

        PintHelper.PushMemberName("ProgressByCampaign");
        listObject = source.GetObject("ProgressByCampaign");
        if (listObject != null)
        {
            res.ProgressByCampaign = new DictionaryFixed<Campaign, CampaignProgress>();
            foreach (var pair in listObject)
            {
                // An empty name falls back to Campaign.None; an unknown one (a campaign of a newer
                // version) is logged and skipped, so that two such names cannot collide on Add.
                Campaign key = Campaign.None;
                try
                {
                    // Keys are stored with non-ASCII characters encoded, so they are decoded
                    // first; Enum.Parse is case-sensitive here and throws for names not in
                    // Campaign.
                    string keyStr = Utils.DecodeEncodedNonAsciiCharacters(pair.Key);
                    if (keyStr != string.Empty)
                        key = (Campaign)Enum.Parse(typeof(Campaign), keyStr);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Enum parse error " + ex);
                    // The continue comes before the member-name push, so a skipped entry leaves
                    // the stack balanced.
                    continue;
                }
                PintHelper.PushMemberName(key.ToString());
                var value = CampaignProgress.DeserializeJson(pair.Value.Obj);
                PintHelper.PopMemberName();
                res.ProgressByCampaign.Add(key, value);
            }
        }
        PintHelper.PopMemberName();

        PintHelper.PushMemberName("Boosters");
        listObject = source.GetObject("Boosters");
        if (listObject != null)
        {
            res.Boosters = new DictionaryFixed<SpellKind, pint>();
            foreach (var pair in listObject)
            {
                // Same fallback as campaigns: an empty booster name becomes SpellKind.None, an
                // unparsable one is skipped.
                SpellKind key = SpellKind.None;
                try
                {
                    string keyStr = Utils.DecodeEncodedNonAsciiCharacters(pair.Key);
                    if (keyStr != string.Empty)
                        key = (SpellKind)Enum.Parse(typeof(SpellKind), keyStr);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Enum parse error " + ex);
                    continue;
                }
                PintHelper.PushMemberName(key.ToString());
                // Booster values are read with pint.Parse, while SerializeJson writes them with
                // EncryptForSave.
                var value = pint.Parse(pair.Value);
                PintHelper.PopMemberName();
                res.Boosters.Add(key, value);                
            }
        }
        PintHelper.PopMemberName();

        return res;
    }

    public string Serialize()
    {
        return SerializeJson().ToString();
    }

    public Boomlagoon.JSON.JsonObject SerializeJson()
    {
        var res = new Boomlagoon.JSON.JsonObject();
        // The "_t" entry tags the object with the type name "Progress"; DeserializeJson does not
        // read it.
        res.Add("_t", "Progress");
        
        PintHelper.PushMemberName("Artifacts");
        if (Artifacts != null)
        {
            var listObject = new Boomlagoon.JSON.JsonObject();
            foreach (var pair in Artifacts)
            {
                PintHelper.PushMemberName(pair.Key.ToString());
                if (listObject != null)
                {
                    // Artifact ids are written as plain ToString() keys, which the reader's
                    // '+'-trimming int parse reads back.
                    listObject.Add(pair.Key.ToString(), pair.Value.SerializeJson());
                }
                PintHelper.PopMemberName();
            }
            res.Add("Artifacts", listObject);
        }
        PintHelper.PopMemberName();
		
		PintHelper.PushMemberName("ProgressByCampaign");
        if (ProgressByCampaign != null)
        {
            var listObject = new Boomlagoon.JSON.JsonObject();
            foreach (var pair in ProgressByCampaign)
            {
                PintHelper.PushMemberName(pair.Key.ToString());
                if (listObject != null)
                {
                    listObject.Add(pair.Key.ToString(), pair.Value.SerializeJson());
                }
                PintHelper.PopMemberName();
            }
            res.Add("ProgressByCampaign", listObject);
        }
        PintHelper.PopMemberName();

        PintHelper.PushMemberName("Boosters");
        if (Boosters != null)
        {
            var listObject = new Boomlagoon.JSON.JsonObject();
            foreach (var pair in Boosters)
            {
                PintHelper.PushMemberName(pair.Key.ToString());
                // Boosters are written through EncryptForSave rather than a nested SerializeJson
                // object, keyed by SpellKind name.
                listObject.Add(pair.Key.ToString(), pair.Value.EncryptForSave());
                PintHelper.PopMemberName();
            }
            res.Add("Boosters", listObject);
        }
        PintHelper.PopMemberName();
        
        return res;
    }

    public string GetNiceDescription(SaveNiceDescription niceDescription)
    {
        // The localized "SaveDescription" template receives Device as {0}, DateTime as {1} and
        // LevelsCompleted as {2}.
        return String.Format(Localization.Get("SaveDescription"), niceDescription.Device,
                        niceDescription.DateTime,
                        niceDescription.LevelsCompleted);
    }

    public static SaveNiceDescription GetDescriptionFromText(string descr)
    {
        var res = new SaveNiceDescription();
        // Expects the packed form from GetPackedNiceDescription: token 0 is the date-time and
        // token 1 the device; the level count after them is not read, so LevelsCompleted is not
        // set here.
        var tokens = descr.Split(new char[] { ';' });
        if (tokens.Length > 0)
            res.DateTime = tokens[0];
        else
            res.DateTime = descr.Substring(0, 17);

        if (tokens.Length > 1)
        {
            res.Device = tokens[1];
        }
        return res;
    }

    public string GetPackedNiceDescription()
    {
        System.Text.StringBuilder description = new System.Text.StringBuilder();
        // Local time as yyyy-MM-dd HH:mm, then device name, then total completed levels, each
        // added through Utils.AppendSemicolon.
        Utils.AppendSemicolon(description, String.Format("{0:yyyy-MM-dd HH:mm}", DateTime.Now));
        Utils.AppendSemicolon(description, Utils.GetDeviceName());
        Utils.AppendSemicolon(description, ProgressLogic.GetTotalCompletedLevelsCount(this).ToString());
        return description.ToString();
    }

    public string GetDescription()
    {
        return string.Format("Completed: {0}", ProgressLogic.GetTotalCompletedLevelsCount(this));
    }

    public static Progress CreateDefaultSave()
    {
        Debug.Log("SAVE: CreateDefaultSave");
        return new Progress();
    }

    public void Check()
    {
    }

    /// <summary>
    /// A missing other save counts as worse; otherwise this save wins only with strictly more
    /// completed levels, so 5 against 5 returns false.
    /// </summary>
    public bool IsBetterThan(Progress otherProgress)
    {
        if (otherProgress == null)
            return true;
        return ProgressLogic.GetTotalCompletedLevelsCount(this) >
            ProgressLogic.GetTotalCompletedLevelsCount(otherProgress);
    }
}
