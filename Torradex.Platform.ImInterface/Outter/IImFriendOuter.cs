using System;

namespace Torradex.Platform.ImInterface.Outter
{
    /// <summary>
    /// Friends coming online and going offline, with the friend's user ID.
    /// </summary>
    public interface IImFriendOuter
    {
        event Action<string> FriendConnected;
        event Action<string> FriendOffline;
    }
}
