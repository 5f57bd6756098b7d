/*
 * Defines the JSON bodies of requests sent to the game server and the payloads decoded from its
 * replies, each type pairing a static Deserialize/DeserializeJson reader with a SerializeJson
 * writer over Boomlagoon.JSON objects. Request types derive from AbstractRequest, override url
 * with a relative endpoint path and implement Serialize as the text of SerializeJson; several add
 * a static factory that builds the request and returns Server.WrapRequest's result. Every
 * SerializeJson writes an "_t" key holding the type name first, and no reader here looks at it.
 * Types nest: SyncFriendsRequest holds SyncFriend entries, TransactionContainer holds Transaction
 * entries, P holds GiftResponse and BonusResponse entries, and ReportTransactionsRequest embeds
 * any AbstractRequest by reparsing its Serialize output.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Boomlagoon.JSON;

/// <summary>
/// Sends a list of SyncFriend entries under "friends". A null list omits the key, and a missing key
/// reads back as null, so null and empty lists each round-trip as themselves.
/// </summary>
public class SyncFriendsRequest : AbstractRequest
{
    public List<SyncFriend> friends;

    public SyncFriendsRequest() { }
    
    public SyncFriendsRequest(List<SyncFriend> friends)
        : base()
    {
        this.friends = friends;
    }

    public static SyncFriendsRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static SyncFriendsRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        SyncFriendsRequest ret = new SyncFriendsRequest();
        // Without a "friends" key, ret.friends stays null rather than empty, so callers must
        // handle both cases. If an element's Obj is null, SyncFriend.DeserializeJson returns null
        // and that null is still added to the list.
        JSONArray array = source.GetArray("friends");
        if (array != null)
        {
            ret.friends = new List<SyncFriend>();
            foreach (JSONValue el in array)
            {
                SyncFriend friend = SyncFriend.DeserializeJson(el.Obj);
                ret.friends.Add(friend);
            }
        }
        return ret;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        JsonObject output = new JsonObject();
        
        output.Add("_t", "SyncFriendsRequest");
        
        if (friends != null)
        {
            JSONArray array = new JSONArray();
            
            // Each entry is written as its own SerializeJson object. A null entry in friends
            // throws NullReferenceException at el.SerializeJson(), so the list must hold only
            // non-null friends.
            foreach (SyncFriend el in friends)
            {
                if(array != null)
                    array.Add(el.SerializeJson());
            }
            output.Add("friends", array);
        }
        return output;
    }

    public override string url
    {
        get
        {
            return "integration/syncFriends";
        }
    }

    /// <summary>
    /// The caller's list is stored by reference, not copied. The caller gets back whatever
    /// Server.WrapRequest returns, not the bare request.
    /// </summary>
    public static AbstractRequest CreateSyncFriendsRequest(List<SyncFriend> friends)
    {
        SyncFriendsRequest request = new SyncFriendsRequest(friends);
        return Server.WrapRequest(request);
    }
}
/// <summary>
/// Flat request with no nested objects: every field is written under its own name, and age goes out
/// as a JSON number.
/// </summary>
public class SyncMyInfoRequest : AbstractRequest
{
    public string name;
    public string photo;
    public string gender;
    public int age;
    public string lang;

    public SyncMyInfoRequest() { }
    
    public SyncMyInfoRequest(string name, string photo, string gender, int age, string lang)
        : base()
    {
        this.name = name;
        this.photo = photo;
        this.gender = gender;
        this.age = age;
        this.lang = lang;
    }

    public static SyncMyInfoRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static SyncMyInfoRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        // age is read as a long and narrowed with a cast that, in the default unchecked context,
        // wraps instead of failing: 4294967297 becomes 1.
        return new SyncMyInfoRequest
        {
            name = source.GetString("name"),
            photo = source.GetString("photo"),
            gender = source.GetString("gender"),
            age = (int)source.GetLong("age"),
            lang = source.GetString("lang")
        };
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "SyncMyInfoRequest"},
            {"name", name},
            {"photo", photo},
            {"gender", gender},
            {"age", age},
            {"lang", lang}
        };
    }

    public override string url
    {
        get
        {
            return "integration/syncMyInfo";
        }
    }
}

/// <summary>
/// Carries a plain list of uid strings under "uids". It follows the same null-versus-empty rule as
/// SyncFriendsRequest: a null list omits the key, and a missing key reads back as null.
/// </summary>
public class IsFriendsRegisteredRequest : AbstractRequest
{

    public List<string> uids;

    public IsFriendsRegisteredRequest() { }
    
    public IsFriendsRegisteredRequest(List<string> uids)
        : base()
    {
        this.uids = uids;
    }

    public static IsFriendsRegisteredRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static IsFriendsRegisteredRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        IsFriendsRegisteredRequest ret = new IsFriendsRegisteredRequest();

        JSONArray array = source.GetArray("uids");
        if (array != null)
        {
            ret.uids = new List<string>();
            foreach (JSONValue el in array)
            {
                // Each element is taken through el.Str, in array order, and duplicates are kept.
                string uid = el.Str;
                ret.uids.Add(uid);
            }
        }
        return ret;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        JsonObject output = new JsonObject();
        
        output.Add("_t", "IsFriendsRegisteredRequest");
        
        if (uids != null)
        {

            JSONArray array = new JSONArray();
            
            foreach (string el in uids)
            {
                // ToString on a string returns that same string. A null entry in uids throws
                // NullReferenceException here.
                array.Add(el.ToString());
            }
            output.Add("uids", array);
        }
        return output;
    }

    public override string url
    {
        get
        {
            return "integration/isFriendsRegistered";
        }
    }
}

/// <summary>
/// Has no fields, so its body is only the "_t" marker. DeserializeJson returns a fresh instance for
/// any non-null object, whatever it contains.
/// </summary>
public class IsFriendsOnlineRequest : AbstractRequest
{
    public IsFriendsOnlineRequest() { }

    public static IsFriendsOnlineRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static IsFriendsOnlineRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        return new IsFriendsOnlineRequest();
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "IsFriendsOnlineRequest"}
        };
    }

    public override string url
    {
        get
        {
            return "integration/isFriendsOnline";
        }
    }
}

public class LevelDoneRequest : AbstractRequest
{
    public int level;
    public Campaign campaign;
    public bool win;
    public int scores;

    public LevelDoneRequest() { }

    public LevelDoneRequest(int level, Campaign campaign, bool win, int scores)
        : base()
    {
        this.level = level;
        this.campaign = campaign;
        this.win = win;
        this.scores = scores;
    }

    public static LevelDoneRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static LevelDoneRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        LevelDoneRequest ret = new LevelDoneRequest();
        ret.level = (int)source.GetLong("level");
        // campaign is set to Campaign.None before the try, so an empty value or one that fails to
        // parse leaves it at None.
        ret.campaign = Campaign.None;
        try
        {
            // The text goes through Utils.DecodeEncodedNonAsciiCharacters, mirroring the
            // Utils.EncodeNonAsciiCharacters call in SerializeJson. The two calls must stay
            // paired, or campaign names will not round-trip.
            string campaignValue = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("campaign"));
            if (campaignValue != string.Empty)
            {
                // This Enum.Parse overload is case-sensitive and also accepts numeric strings, so
                // "3" yields (Campaign)3 even when no member has that value. An unknown name
                // throws ArgumentException, which the catch below logs while campaign stays None.
                ret.campaign = (Campaign)Enum.Parse(typeof(Campaign), campaignValue);
            }
        }
        catch (Exception e)
        {
            // The exception is logged and not rethrown, so a bad campaign value never stops win
            // and scores from being read.
            UnityEngine.Debug.LogError("Enum parse error " + e);
        }
        ret.win = source.GetBoolean("win");
        ret.scores = (int)source.GetLong("scores");
        return ret;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "LevelDoneRequest"},
            {"level", level},
			{"campaign", Utils.EncodeNonAsciiCharacters(campaign.ToString())},
            {"win", win},
            {"scores", scores}
        };
    }

    public override string url
    {
        get
        {
            return "game/lvlDone";
        }
    }

    /// <summary>
    /// Packs the level result into a request and returns it through Server.WrapRequest.
    /// </summary>
    public static AbstractRequest GetLevelDoneRequest(int level, Campaign campaign, bool win, int scores)
    {
        LevelDoneRequest request = new LevelDoneRequest(level, campaign, win, scores);
        return Server.WrapRequest(request);
    }
}

public class GetFriendInfoRequest : AbstractRequest
{
    /// <summary>
    /// Note that the field named source is unrelated to the JsonObject parameter of the same name
    /// in DeserializeJson.
    /// </summary>
    public string uid;
    public string source;

    public GetFriendInfoRequest() { }
    
    public GetFriendInfoRequest(string uid, string source)
        : base()
    {
        this.uid = uid;
        this.source = source;
    }

    public static GetFriendInfoRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static GetFriendInfoRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        // Inside this object initializer, the left-hand source is the new object's field and the
        // right-hand source is the JsonObject parameter. Renaming either one changes which is
        // which.
        return new GetFriendInfoRequest
        {
            uid = source.GetString("uid"),
            source = source.GetString("source")
        };
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "GetFriendInfoRequest"},
            {"uid", uid},
            {"source", source}
        };
    }

    public override string url
    {
        get
        {
            return "integration/friendInfo";
        }
    }

    /// <summary>
    /// Wraps the request through Server.WrapRequest like the other factories, so callers receive an
    /// AbstractRequest.
    /// </summary>
    public static AbstractRequest GetGetFriendInfoRequest(string uid, string source)
    {
        GetFriendInfoRequest request = new GetFriendInfoRequest(uid, source);
        return Server.WrapRequest(request);
    }
}

public class GiftRequest : AbstractRequest
{
    public List<string> uids;
    public string source;

    /// <summary>
    /// Holds the GiftType name as text. DeserializeJson reads it back as a plain string, with no
    /// parse or check against GiftType, so any string survives a round trip.
    /// </summary>
    public string giftType;

	public string id;
	public string data;
	
    public GiftRequest() { }
    
    /// <summary>
    /// This overload leaves id and data null. SerializeJson still adds their keys, passing those
    /// null values.
    /// </summary>
    public GiftRequest(List<string> uids, string source, GiftType giftType)
        
    {
        this.uids = uids;
        this.source = source;
        this.giftType = giftType.ToString();
    }
    public GiftRequest(List<string> uids, string source, GiftType giftType, string id, string data)
        
    {
        this.uids = uids;
        this.source = source;
        this.giftType = giftType.ToString();
		this.id = id;
		this.data = data;
    }

    public static GiftRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static GiftRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        GiftRequest ret = new GiftRequest();

        // Same uid-list handling as IsFriendsRegisteredRequest: a missing "uids" key leaves uids
        // null.
        JSONArray array = source.GetArray("uids");
        if (array != null)
        {
            ret.uids = new List<string>();
            foreach (JSONValue el in array)
            {
                string uid = el.Str;
                ret.uids.Add(uid);
            }
        }
        ret.source = source.GetString("source");
        ret.giftType = source.GetString("giftType");
		ret.id = source.GetString("id");
		ret.data = source.GetString("data");
        return ret;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        JsonObject output = new JsonObject();
        
        output.Add("_t", "GiftRequest");
        
        // A null uids list omits the key, while source, giftType, id and data are always added,
        // even when null.
        if (uids != null)
        {

            JSONArray array = new JSONArray();
            
            foreach (string el in uids)
            {
                array.Add(el.ToString());
            }
            output.Add("uids", array);
        }
        output.Add("source", source);
        output.Add("giftType", giftType);
		output.Add("id", id);
		output.Add("data", data);
        return output;
    }

    public override string url
    {
        get
        {
            return "integration/gift";
        }
    }

    /// <summary>
    /// friends must be non-null, because the foreach throws otherwise. Each friend's uid is copied
    /// in order, duplicates included. id and data default to empty strings. The source field is
    /// filled from The.paymentService.GetPartnerName() at call time.
    /// </summary>
    public static AbstractRequest GetGiftRequest(List<FriendInfo> friends, GiftType giftType, string id = "", string data = "")
    {
        List<string> uids = new List<string>();
        
        foreach (var friend in friends) {
            uids.Add(friend.uid);
        }

		GiftRequest request = new GiftRequest(uids, The.paymentService.GetPartnerName(), giftType, id, data);
        return Server.WrapRequest(request);
    }
}

/// <summary>
/// Has no fields and sends only the "_t" marker to "account/playerInfo". DeserializeJson ignores
/// the object's contents.
/// </summary>
public class PlayerInfoRequest : AbstractRequest
{
    public PlayerInfoRequest()
    {
    }

    public static PlayerInfoRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static PlayerInfoRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        return new PlayerInfoRequest();
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "PlayerInfoRequest"}
        };
    }

    public override string url
    {
        get
        {
            return "account/playerInfo";
        }
    }

    public static AbstractRequest GetPlayerInfoRequest()
    {
        var request = new PlayerInfoRequest();
        return Server.WrapRequest(request);
    }
}

/// <summary>
/// All five fields are written flat under their own names, and format is a JSON number.
/// </summary>
public class SaveProgressRequest : AbstractRequest
{
    public string data;
    public string desc;
    public string currentSaveHash;
    public string lastSaveHash;
    public int format;

    public SaveProgressRequest()
    {
    }

    public static SaveProgressRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static SaveProgressRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        // format is read as a long and narrowed to int, while the four string fields are read
        // as-is.
        return new SaveProgressRequest
        {
            data = source.GetString("data"),
            desc = source.GetString("desc"),
            currentSaveHash = source.GetString("currentSaveHash"),
            lastSaveHash = source.GetString("lastSaveHash"),
            format = (int)source.GetLong("format")
        };
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "SaveProgressRequest"},
            {"data", data},
            {"desc", desc},
            {"currentSaveHash", currentSaveHash},
            {"lastSaveHash", lastSaveHash},
            {"format", format}
        };
    }

    public override string url
    {
        get
        {
            return "save";
        }
    }
}

//Responses

public class PlayerInfoResponse : RequestDecoder<PlayerInfoResponse>
{
    /// <summary>
    /// rating and leagueId stay long, with no narrowing; only division is cast down to int when
    /// read.
    /// </summary>
    public long rating;
    public long leagueId;
    public int division;
    public string nick;
    public string photo;

    public PlayerInfoResponse()
    {
    }

    public static PlayerInfoResponse Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static PlayerInfoResponse DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        return new PlayerInfoResponse
        {
            rating = source.GetLong("rating"),
            leagueId = source.GetLong("leagueId"),
            division = (int)source.GetLong("division"),
            nick = source.GetString("nick"),
            photo = source.GetString("photo")
        };
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "PlayerInfoResponse"},
            {"rating", rating},
            {"leagueId", leagueId},
            {"division", division},
            {"nick", nick},
            {"photo", photo}
        };
    }
    public override string ToString()
    {
        // Produces multi-line debug text listing nick, rating, photo, league and division, one per
        // line.
        return "Player info response:\nNick: " + nick + "\nRating: " + rating + "\nPhoto: " + photo + "\nLeague: " + leagueId + "\nDivision: " + division + " ";
    }
}

public class GiftResponse : RequestDecoder<GiftResponse>
{
    public string sender;
    public string data;
    
    public string uid;
    /// <summary>
    /// Kept as a GiftType enum here, unlike GiftRequest.giftType, which is a string. It is decoded
    /// and encoded through the same Utils pair used for Campaign.
    /// </summary>
    public GiftType type;
    public string id;

    public GiftResponse() { }

    public static GiftResponse Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static GiftResponse DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        GiftResponse ret = new GiftResponse();
        ret.sender = source.GetString("sender");
        ret.data = source.GetString("data");
        ret.uid = source.GetString("uid");
        // GiftType.LIFE is the fallback when "type" is empty or does not parse. For example, an
        // unknown name logs an error and leaves LIFE.
        ret.type = GiftType.LIFE;
        try
        {
            string typeValue = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("type"));
            if (typeValue != string.Empty)
            {
                ret.type = (GiftType)Enum.Parse(typeof(GiftType), typeValue);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Enum parse error " + e);
        }
        ret.id = source.GetString("id");
        return ret;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "GiftResponse"},
            {"sender", sender},
            {"data", data},
            {"uid", uid},
            {"type", Utils.EncodeNonAsciiCharacters(type.ToString())},
            {"id", id}
        };
    }
}

/// <summary>
/// Read-only payload: it has a reader and ToString but no SerializeJson, and it derives from no
/// base type.
/// </summary>
public class FriendInfoResponse
{
    public string name;
    public string lastName;
    public int livesAmount;
    /// <summary>
    /// The 1200 initializer only holds for instances made with the constructor alone, because
    /// DeserializeJson always assigns rating from the "rating" key.
    /// </summary>
    public int rating = 1200;
    public bool online;

    public LevelsStatus campaigns;

    public FriendInfoResponse() { }

    public static FriendInfoResponse Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static FriendInfoResponse DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        FriendInfoResponse ret = new FriendInfoResponse();
        ret.name = source.GetString("name");
        ret.lastName = source.GetString("lastName");
        // livesAmount and rating are read as longs and narrowed to int, with the same unchecked
        // wrapping as elsewhere.
        ret.livesAmount = (int)source.GetLong("livesAmount");
        ret.rating = (int)source.GetLong("rating");
        ret.online = source.GetBoolean("online");
        JsonObject campaignsObject = source.GetObject("campaigns"); // use object to support updates (new campaigns appendind and old removing)
        // campaigns stays null when the key is missing, and ToString checks for that before
        // iterating.
        if (campaignsObject != null)
        {
            ret.campaigns = LevelsStatus.DeserializeJson(campaignsObject);
        }
        return ret;
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
        if (campaigns != null)
        {
            // Appends one "key=>lastLevel" line per entry in campaigns.levels, in that
            // collection's enumeration order.
            foreach (var el in campaigns.levels)
            {
                sb.Append(el.Key + "=>" + el.Value.lastLevel);
                sb.Append("\n");
            }
        }
        return "FriendInfoResponse:\nName: " + name + "\nLastname: " + lastName + "\nLives: " + livesAmount + "\nRating: " + rating + "\n" + " Campaigns:" + sb.ToString();
    }
}

public class SaveProgressState : RequestDecoder<SaveProgressState>
{
    public string localSaveHash;
    public string remoteSaveHash;

    public SaveProgressState()
    {
    }

    public static SaveProgressState Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static SaveProgressState DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        // Reads only the two hash strings, with no narrowing or defaults of its own.
        return new SaveProgressState
        {
            localSaveHash = source.GetString("localSaveHash"),
            remoteSaveHash = source.GetString("remoteSaveHash")
        };
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "SaveProgressState"},
            {"localSaveHash", localSaveHash},
            {"remoteSaveHash", remoteSaveHash}
        };
    }

    public override string ToString()
    {
        return string.Format("LocalSaveHash: {0}, RemoteSaveHash: {1}", localSaveHash, remoteSaveHash);
    }
}

public class TransactionContainer : RequestDecoder<TransactionContainer>
{
    /// <summary>
    /// The field initializer gives a fresh container an empty queue. DeserializeJson replaces it
    /// only when "transactionQueue" is present, so a missing key also leaves an empty list rather
    /// than null.
    /// </summary>
    public List<Transaction> transactionQueue = new List<Transaction>();

    public TransactionContainer() { }

    public static TransactionContainer Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static TransactionContainer DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        TransactionContainer ret = new TransactionContainer();

        JSONArray array = source.GetArray("transactionQueue");
        if (array != null)
        {
            ret.transactionQueue = new List<Transaction>();
            foreach (JSONValue el in array)
            {
                // If an element's Obj is null, Transaction.DeserializeJson returns null and that
                // null is still queued.
                Transaction transaction = Transaction.DeserializeJson(el.Obj);
                ret.transactionQueue.Add(transaction);
            }
        }

        return ret;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        JsonObject output = new JsonObject();
        output.Add("_t", "TransactionContainer");
        
        if (transactionQueue != null)
        {
            JSONArray array = new JSONArray();
            
            // A null Transaction in the queue throws NullReferenceException at el.SerializeJson().
            foreach (Transaction el in transactionQueue)
            {
                if(array != null)
                    array.Add(el.SerializeJson());
            }
            output.Add("transactionQueue", array);
        }
        return output;
    }
    
    /// <summary>
    /// Counts every queued entry, so an empty queue gives 0. It throws if transactionQueue has been
    /// set to null.
    /// </summary>
    public int GetUnreportedTransactionsCount()
    {
        return transactionQueue.Count;
    }
}

public class SyncFriend : AbstractRequest
{
    public string uid;
    public string name;
    public string photo;
    public string lastName;
    /// <summary>
    /// photoTexture is set only by the five-argument constructor. Neither SerializeJson nor
    /// DeserializeJson touches it, so a deserialized SyncFriend has a null PhotoTexture.
    /// </summary>
    UnityEngine.Texture2D photoTexture;

    public SyncFriend() { }
    
    public SyncFriend(string uid, string name, string photo, string lastName, UnityEngine.Texture2D photoTex)
        : base()
    {
        this.uid = uid;
        this.name = name;
        this.photo = photo;
        this.lastName = lastName;
        photoTexture = photoTex;
    }

    public static SyncFriend Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static SyncFriend DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        // Reads the four text fields, and the texture is left unset.
        return new SyncFriend
        {
            uid = source.GetString("uid"),
            name = source.GetString("name"),
            photo = source.GetString("photo"),
            lastName = source.GetString("lastName")
        };
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "SyncFriend"},
            {"uid", uid},
            {"name", name},
            {"photo", photo},
            {"lastName", lastName}
        };
    }

    public UnityEngine.Texture2D PhotoTexture
    {
        get
        {
            return photoTexture;
        }
    }

    public override string ToString()
    {
        return string.Format("Uid: {0}, Name: {1}, Photo: {2}, LastName: {3}", uid, name, photo, lastName);
    }
}

public class ReportTransactionsRequest : AbstractRequest
{
    public ReportTransactionsRequest() { }

    /// <summary>
    /// The list is kept and serialized under "transactions" (each entry its own JSON).
    /// </summary>
    public ReportTransactionsRequest(List<AbstractRequest> transactions)
        : base()
    {
        this.transactions = transactions;
    }

    public List<AbstractRequest> transactions;
    
    public static ReportTransactionsRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static ReportTransactionsRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        // The "transactions" array is not read back here, so the returned request has transactions
        // null, and serializing it writes an empty array.
        return new ReportTransactionsRequest();
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        JsonObject output = new JsonObject();
        
        output.Add("_t", "ReportTransactionsRequest");
        JSONArray array = new JSONArray();
        // The ?? fallback turns a null list into an empty "transactions" array instead of omitting
        // the key, unlike the other list fields in this file. Each element is serialized to text
        // and parsed back so it nests as a JSON object, not a string. A null element throws.
        foreach (AbstractRequest el in transactions ?? new List<AbstractRequest>())
            array.Add(JsonObject.Parse(el.Serialize()));
        output.Add("transactions", array);
        return output;
    }

    public override string url
    {
        get
        {
            return "wealth";
        }
    }

    /// <summary>
    /// The list is stored by reference, so changes made to it before the request is serialized
    /// appear in the sent body.
    /// </summary>
    public static AbstractRequest GetReportTransactionsRequest(List<AbstractRequest> transactionsCopy)
    {
        ReportTransactionsRequest request = new ReportTransactionsRequest(transactionsCopy);
        return Server.WrapRequest(request);
    }
}

public class Transaction : AbstractRequest
{
    public WealthType type;
    public int delta;
    public int balance;
    public string txType;

    public Transaction() { }

    /// <summary>
    /// txType stores the TransactionType name as text, and the reader takes it back as a plain
    /// string without parsing.
    /// </summary>
    public Transaction(WealthType type, int delta, int balance, TransactionType txType)
    {
        this.type = type;
        this.delta = delta;
        this.balance = balance;
        this.txType = txType.ToString();
    }

    public static Transaction Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static Transaction DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        Transaction ret = new Transaction();
        // WealthType.RUBIES is the fallback when "type" is empty or fails to parse.
        ret.type = WealthType.RUBIES;
        try
        {
            string typeValue = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("type"));
            if (typeValue != string.Empty)
            {
                ret.type = (WealthType)Enum.Parse(typeof(WealthType), typeValue);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Enum parse error " + e);
        }
        // delta and balance are read as longs and narrowed to int with unchecked wrapping.
        ret.delta = (int)source.GetLong("delta");
        ret.balance = (int)source.GetLong("balance");
        ret.txType = source.GetString("txType");
        return ret;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "Transaction"},
            {"type", Utils.EncodeNonAsciiCharacters(type.ToString())},
            {"delta", delta},
            {"balance", balance},
            {"txType", txType}
        };
    }
}

public class P : RequestDecoder<P>
{
    public List<GiftResponse> gifts;
    public int sl;
    public List<BonusResponse> bonuses;

    public P() { }

    public static P Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static P DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;

        P ret = new P();

        // A missing "gifts" key leaves gifts null. If an element's Obj is null,
        // GiftResponse.DeserializeJson returns null and that null is still added to the list.
        JSONArray array = source.GetArray("gifts");
        if (array != null)
        {
            ret.gifts = new List<GiftResponse>();
            foreach (JSONValue el in array)
            {
                GiftResponse gift = GiftResponse.DeserializeJson(el.Obj);
                ret.gifts.Add(gift);
            }
        }
        // sl is read as a long and narrowed to int. SerializeJson always writes it, even when it
        // is 0.
        ret.sl = (int)source.GetLong("sl");
        // Same rule as for gifts: a missing key leaves bonuses null.
        JSONArray bonusesArray = source.GetArray("bonuses");
        if (bonusesArray != null)
        {
            ret.bonuses = new List<BonusResponse>();
            foreach (JSONValue el in bonusesArray)
            {
                BonusResponse bonus = BonusResponse.DeserializeJson(el.Obj);
                ret.bonuses.Add(bonus);
            }
        }
        return ret;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        JsonObject output = new JsonObject();
        
        output.Add("_t", "P");
        
        // gifts and bonuses are each omitted when null, so a round trip keeps null lists null and
        // empty lists empty.
        if (gifts != null)
        {
            JSONArray array = new JSONArray();
            
            foreach (GiftResponse el in gifts)
            {
                if(array != null)
                    array.Add(el.SerializeJson());
            }
            output.Add("gifts", array);
        }
        output.Add("sl", sl);
        
        if (bonuses != null)
        {
            JSONArray array = new JSONArray();
            
            // A null BonusResponse entry throws NullReferenceException at el.SerializeJson().
            foreach (BonusResponse el in bonuses)
            {
                if(array != null)
                    array.Add(el.SerializeJson());
            }
            output.Add("bonuses", array);
        }
        return output;
    }
}
