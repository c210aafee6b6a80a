using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.Profile;
using Promises;

/// <summary>
/// Stands in for the profile service's cache of the signed-in account (its profile and friends): the profile is this
/// device's account; the friends are the server's (stand-in) when online, else the ones added here, kept for the session.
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
        if (SRManager.Instance != null && SRManager.Instance.IsOnline)
        {
            Net.Net.Social.Friends(new GuidSignal(accountId)).Done(signal => result.Resolve(signal.Friends.ToDictionary(f => f.garvoVoAccountID)));
            return result.Promise();
        }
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
