namespace Torradex.Platform.ImInterface.Handler
{
    /// <summary>
    /// Supplied by the program to Initialize: handles the custom messages, queries and broadcasts
    /// that reach this client, from other users or from the server.
    /// </summary>
    public interface IImCustomizeHandler
    {
        void HandleInformation(string sourceUserID, int informationType, byte[] info);
        void HandleInformationFromServer(int informationType, byte[] info);
        /// <summary>The returned bytes are the answer to the query.</summary>
        byte[] HandleQuery(string sourceUserID, int informationType, byte[] info);
        byte[] HandleQueryFromServer(int informationType, byte[] info);
        void HandleBroadcast(string broadcasterID, string groupID, int broadcastType, byte[] info);
        void HandleBroadcastFromServer(string groupID, int broadcastType, byte[] info);
    }
}
