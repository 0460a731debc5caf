namespace Torradex.Platform.ImInterface.Entity
{
    /// <summary>
    /// A P2P channel to another user.
    /// </summary>
    public class ImP2PChannelState
    {
        public string DestUserID { get; set; }
    }

    /// <summary>
    /// Which protocols a P2P channel is tried over, and in what order.
    /// </summary>
    public enum ImP2PChannelMode
    {
        TcpOnly,
        UdpOnly,
        TcpFirst,
        UdpFirst
    }

    /// <summary>
    /// What a P2P send does when there is no channel to the target.
    /// </summary>
    public enum ImActionTypeOnNoP2PChannel
    {
        Discard,
        TransferByServer
    }
}
