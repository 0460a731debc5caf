using System;

namespace Torradex.Platform.ImInterface.Outter
{
    /// <summary>
    /// Group mates coming online and going offline, and broadcasts to a group.
    /// </summary>
    public interface IImGroupOuter
    {
        event Action<string> GroupmateConnected;
        event Action<string> GroupmateOffline;
        void Broadcast(string groupID, int informationType, byte[] info);
    }
}
