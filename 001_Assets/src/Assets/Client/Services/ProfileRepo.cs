using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.Profile;
using Promises;

/// <summary>
/// Stands in for the profile service's cache of the signed-in account (its profile and friends): without a server the
/// profile is this device's account and the friends are the ones added here, kept for the session.
/// </summary>
public class ProfileRepo : zfMonoBehaviourSingleton<ProfileRepo>
{
    private readonly Dictionary<Guid, FriendInfo> friends = new Dictionary<Guid, FriendInfo>();

    public Promise<garvoVoAccountInfo> MyProfile
    {
        get
        {
            var profile = new Deferred<garvoVoAccountInfo>();
            profile.Resolve(new garvoVoAccountInfo { garvoVoId = LocalAccount.Id, DisplayName = LocalAccount.DisplayName, ProfilePicUrl = "" });
            return profile.Promise();
        }
    }

    /// <summary>The account's friends by account id.</summary>
    public Promise<Dictionary<Guid, FriendInfo>> Friends(Guid accountId)
    {
        var result = new Deferred<Dictionary<Guid, FriendInfo>>();
        result.Resolve(new Dictionary<Guid, FriendInfo>(friends));
        return result.Promise();
    }

    public void AddFriend(FriendInfo friend)
    {
        friends[friend.garvoVoAccountID] = friend;
    }

    public void RemoveFriend(Guid accountId)
    {
        friends.Remove(accountId);
    }
}
