namespace Torradex.Platform.ImInterface.Outter
{
    /// <summary>
    /// Sends the program's own (custom) messages and queries, to a user or, without a target, to the server.
    /// </summary>
    public interface IImCustomizeOutter
    {
        byte[] Query(int informationType, byte[] info);
        byte[] Query(string targetUserID, int informationType, byte[] info);
        void Send(int informationType, byte[] info);
        void Send(string targetUserID, int informationType, byte[] info);
        void SendByP2PChannel(string targetUserID, int informationType, byte[] info, Entity.ImActionTypeOnNoP2PChannel actionType);
        void SendCertainly(int informationType, byte[] info);
        void SendCertainly(string targetUserID, int informationType, byte[] info);
        void TransferByServer(string targetUserID, int informationType, byte[] info);
        void BroadcastInGroup(string groupID, int informationType, byte[] info);
    }
}
