namespace Torradex.Platform.ImInterface.Entity
{
    /// <summary>
    /// How a file is sent: the size of each package and the pause between two packages.
    /// </summary>
    public class ImSendingFileParas
    {
        public int FilePackageSize { get; set; } = 4096;
        public int SendingSpanInMSecs { get; set; }
    }
}
