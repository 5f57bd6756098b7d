/*
 * Moves a friend list between JSON and FriendInfo objects. DeserializeJson builds one FriendInfo
 * for each element of the "friends" array, and SerializeJson writes them back in the same order
 * under the tag "GetFriendsResponse".
 */
using System.Collections.Generic;
using Boomlagoon.JSON;


public class GetFriendsResponse : RequestDecoder<GetFriendsResponse>
{
    public List<FriendInfo> friends;

    public GetFriendsResponse()
    {
    }

    public static GetFriendsResponse Deserialize(string s)
    {
        JsonObject jsonObject = JsonObject.Parse(s);

        return DeserializeJson(jsonObject);
    }

    public static GetFriendsResponse DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        GetFriendsResponse getFriendsResponse = new GetFriendsResponse();
        JSONArray friendsArray = source.GetArray("friends");
        // Without a "friends" array the list stays null rather than empty, and SerializeJson then
        // leaves the key out.
        if (friendsArray != null)
        {
            getFriendsResponse.friends = new List<FriendInfo>();
            foreach (var entry in friendsArray)
            {
                // FriendInfo.DeserializeJson returns null for a null element object, and that null
                // is still added to the list.
                FriendInfo friend = FriendInfo.DeserializeJson(entry.Obj);
                getFriendsResponse.friends.Add(friend);
            }
        }
        return getFriendsResponse;
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    new public JsonObject SerializeJson()
    {
        JsonObject json = new JsonObject
        {
            {"_t", "GetFriendsResponse"},
        };
        if (friends != null)
        {
            JSONArray friendsArray = new JSONArray();
            foreach (var friend in friends)
            {
                if (friendsArray != null)
                {
                    friendsArray.Add(friend.SerializeJson());
                }
            }
            json.Add("friends", friendsArray);
        }
        return json;
    }
}
