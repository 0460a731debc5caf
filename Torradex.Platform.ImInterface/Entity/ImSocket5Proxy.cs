namespace Torradex.Platform.ImInterface.Entity
{
    /// <summary>
    /// A SOCKS5 proxy to reach the server through.
    /// </summary>
    public class ImSocket5Proxy
    {
        public string IP { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
