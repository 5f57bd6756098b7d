/*
 * Holds one friend's profile fields, converts them to and from JSON, and loads their photo and
 * extra details for display. GetAdditionalData asks Friends for a FriendInfoResponse, caches it in
 * friendInfoResponse and hands it to the caller's callback. The name getters fall back to that
 * cached response when their own fields are empty. GetPhoto chooses among a cached texture, a
 * download run as a coroutine through Integration, and a fallback face from PrefabLibrary, and
 * each path that gets a texture ends in SetTexture, which fits it into the target widget.
 */
using UnityEngine;
using System;
using System.Collections;
using Boomlagoon.JSON;


public class FriendInfo : RequestDecoder<FriendInfo>
{
    public string uid;
    public string name;
    public string lastName;
    public string photo;
    public bool online;
    /// <summary>
    /// Photo texture cache, set by the texture constructor, by a finished download or by a fallback
    /// face. Once it is set, GetPhoto reuses it without downloading.
    /// </summary>
    private Texture2D mTex;
    /// <summary>
    /// Cached details from the last GetAdditionalData call. GetFriendInfoCallback overwrites it
    /// with whatever arrives, including null.
    /// </summary>
    internal FriendInfoResponse friendInfoResponse;
    /// <summary>
    /// Only the callback from the latest GetAdditionalData call is kept, and GetFriendInfoCallback
    /// invokes whichever one is stored when a response arrives.
    /// </summary>
    private Action<FriendInfoResponse, FriendInfo> additionalDataCallback;

    public FriendInfo()
    {
    }
    public FriendInfo(Texture2D photoTexture)
    {
        mTex = photoTexture;
    }
    public FriendInfo(OpponentInfoResponse opponentInfo)
    {
        name = opponentInfo.name;
        photo = opponentInfo.photo;
        // CheckFriendInfoResponse creates friendInfoResponse when it is null, so the next lines
        // can set its rating and name.
        CheckFriendInfoResponse();
        friendInfoResponse.rating = opponentInfo.rating;
        friendInfoResponse.name = opponentInfo.name;
    }

    public static FriendInfo Deserialize(string s)
    {
        JsonObject jsonObject = JsonObject.Parse(s);

        return DeserializeJson(jsonObject);
    }

    public static FriendInfo DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        return new FriendInfo()
        {
            uid = source.GetString("uid"),
            name = source.GetString("name"),
            lastName = source.GetString("lastName"),
                                photo = source.GetString("photo"),
            online = source.GetBoolean("online"),
        };
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    new public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "FriendInfo"},
            {"uid", uid},
            {"name", name},
            {"lastName", lastName},
            {"photo", photo},
            {"online", online},
        };
    }

    public override string ToString()
    {
        return string.Format("FriendInfo: " +
		                     "Uid: {0}, " +
		                     "Name: {1}, " +
		                     "Last Name: {2}, " +
		                     "Photo: {3} " +
                             "------{4}",
		                     uid,
		                     name,
		                     lastName,
		                     photo,
                             friendInfoResponse);
    }

    /// <summary>
    /// With forced false, a cached response goes straight to the callback, while forced true always
    /// asks Friends again. An empty uid skips the lookup and reports null, which also clears the
    /// cache.
    /// </summary>
    public void GetAdditionalData(Action<FriendInfoResponse, FriendInfo> additionalCallback, bool forced = false)
    {
        additionalDataCallback = additionalCallback;
        if (uid != string.Empty)
        {
            if (friendInfoResponse == null || forced)
            {
                Friends.GetFriendInfoResponse(this, GetFriendInfoCallback);
            }
            else
            {
                GetFriendInfoCallback(friendInfoResponse);
            }
        }
        else
        {
            GetFriendInfoCallback(null);
        }
    }

    private void GetFriendInfoCallback(FriendInfoResponse response)
    {
        friendInfoResponse = response;
        if (additionalDataCallback != null)
            additionalDataCallback(response, this);
    }

    /// <summary>
    /// An empty photo URL goes straight to the fallback face, a URL with no cached texture starts a
    /// download, and otherwise the cached texture is shown. photoW and photoH bound the fitted size
    /// unless the widget is anchored.
    /// </summary>
    internal void GetPhoto(GameObject loading, GameObject photoTexture, MonsterKind fallBackFace = MonsterKind.NONE, int photoW = 100, int photoH = 100)
    {
        if (string.IsNullOrEmpty(photo))
        {
            SetFallBackTexture(loading, photoTexture, photoW, photoH, fallBackFace);
        }
        else if (mTex == null)
        {
            Integration.StartCoroutine(StartDownload(loading, photoTexture, photoW, photoH, fallBackFace));
        }
        else
        {
            SetTexture(loading, photoTexture, photoW, photoH);
        }
    }

    /// <summary>
    /// Rejects empty URLs and any URL that contains ".gif" anywhere, so those photos get the
    /// fallback face.
    /// </summary>
    private static bool CorrectUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
            return false;
        if (url.Contains(".gif"))
            return false;
        return true;
    }

    private IEnumerator StartDownload(GameObject loading, GameObject photoTexture, int photoW, int photoH, MonsterKind fallBackFace)
    {
        if (CorrectUrl(photo))
        {
            NGUITools.SetActive(loading, true);

            WWW www = new WWW(photo);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
                SetFallBackTexture(loading, photoTexture, photoW, photoH, fallBackFace);
                www.Dispose();
            }
            else
            {
                mTex = www.texture;
                if (mTex != null)
                {
                    SetTexture(loading, photoTexture, photoW, photoH);
                }
                www.Dispose();
            }
        }
        else
        {
            Debug.Log("Wrong texture for photo: " + photo);
            SetFallBackTexture(loading, photoTexture, photoW, photoH, fallBackFace);
        }
    }

    private void SetFallBackTexture(GameObject loading, GameObject photoTexture, int photoW, int photoH, MonsterKind fallBackFace)
    {
        // The texture name is the lower-cased enum name plus "-monster-icon300", and NONE uses
        // "UnknownFace" instead.
        string faceTexName = fallBackFace.ToString().ToLower() + "-monster-icon300";
        if (fallBackFace == MonsterKind.NONE)
        {
            faceTexName = "UnknownFace";
        }
        
        mTex = PrefabLibrary.GetFace(faceTexName);
        if (mTex != null)
        {
            SetTexture(loading, photoTexture, photoW, photoH);
        }
    }

    private void SetTexture(GameObject loading, GameObject photoTexture, int photoW, int photoH)
    {
        if (photoTexture != null)
        {
            var uiTexture = photoTexture.GetComponent<UITexture>();
            // An anchored widget's own size, refreshed by ResetAndUpdateAnchors, replaces the
            // requested bounds.
            if (uiTexture != null && uiTexture.isAnchored)
            {
                uiTexture.ResetAndUpdateAnchors();
                photoW = uiTexture.width;
                photoH = uiTexture.height;
            }

            float w = mTex.width;
            float h = mTex.height;
            // Fits the texture into the bounds and keeps its aspect ratio: wide images fit the
            // width, all others the height. With 100x100 bounds, a 200x100 texture becomes 100x50
            // and a 100x200 one becomes 50x100. A square 300x300 texture takes the else branch and
            // becomes 100x100.
            if (w / h > 1)
            {
                h *= photoW / w;
                w = photoW;
            }
            else
            {
                w *= photoH / h;
                h = photoH;
            }
            mTex.wrapMode = TextureWrapMode.Clamp;
            if (uiTexture != null)
            {
                uiTexture.mainTexture = mTex;
                uiTexture.color = Color.white;
                // MakePixelPerfect sets the native size first, then the fitted size overrides it.
                uiTexture.MakePixelPerfect();
                uiTexture.width = (int)w;
                uiTexture.height = (int)h;
            }

            // A MeshRenderer on the same object gets the texture too, so both targets can be set.
            var rend = photoTexture.GetComponent<MeshRenderer>();
            if (rend != null)
            {
                rend.material.mainTexture = mTex;
            }
        }
        else
        {
            Debug.LogWarning("Texture for " + GetFullName() + " loaded, but UItexture or Renderer already destroyed");
        }
        // This runs on both branches, so the loading object is hidden even when the target is
        // already gone.
        NGUITools.SetActive(loading, false);
    }

    /// <summary>
    /// Treats null, empty and the literal "Null" as no name and stores empty in the field. It then
    /// copies a usable name from friendInfoResponse into the field and returns it.
    /// </summary>
    public string GetName()
    {
        if (string.IsNullOrEmpty(name) || name == "Null")
            name = string.Empty;
        var result = name;
        if (string.IsNullOrEmpty(result) && friendInfoResponse != null && !string.IsNullOrEmpty(friendInfoResponse.name) && friendInfoResponse.name != "Null")
        {
            result = friendInfoResponse.name;
            name = friendInfoResponse.name;
        }
        return result;
    }

    public string GetLastName()
    {
        if (string.IsNullOrEmpty(lastName) || lastName == "Null")
            lastName = string.Empty;
        var result = lastName;
        if (string.IsNullOrEmpty(result) && friendInfoResponse != null && !string.IsNullOrEmpty(friendInfoResponse.lastName) && friendInfoResponse.lastName != "Null")
        {
            result = friendInfoResponse.lastName;
            lastName = friendInfoResponse.lastName;
        }
        return result;
    }

    public string GetFullName()
    {
        // Trim drops the joining space when either part is empty, so "Ann" and "" give "Ann".
        return (GetName() + " " + GetLastName()).Trim();
    }

    /// <summary>
    /// Makes sure friendInfoResponse exists and fills its empty name and last name from this
    /// object's fields, keeping any non-empty values it already has.
    /// </summary>
    public void CheckFriendInfoResponse()
    {
        if (friendInfoResponse == null)
            friendInfoResponse = new FriendInfoResponse { name = name, lastName = lastName, online = online };
        if (string.IsNullOrEmpty(friendInfoResponse.name))
            friendInfoResponse.name = name;
        if (string.IsNullOrEmpty(friendInfoResponse.lastName))
            friendInfoResponse.lastName = lastName;
    }
}
