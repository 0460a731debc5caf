namespace Torradex.Platform.ImInterface.Entity
{
    /// <summary>
    /// The server's answer to a log-on.
    /// </summary>
    public class ImLogonResponse
    {
        public ImLogonResult LogonResult { get; set; }
        /// <summary>Why the log-on failed; null on success.</summary>
        public string FailureCause { get; set; }
    }

    public enum ImLogonResult
    {
        Succeed,
        Failed
    }
}
