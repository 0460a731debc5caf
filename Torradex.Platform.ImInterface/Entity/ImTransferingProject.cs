namespace Torradex.Platform.ImInterface.Entity
{
    /// <summary>
    /// One file being sent from one user to another.
    /// </summary>
    public class ImTransferingProject
    {
        public string ProjectID { get; set; }
        public string SenderID { get; set; }
        public string AccepterID { get; set; }
        /// <summary>The file's name, without its folder.</summary>
        public string ProjectName { get; set; }
        /// <summary>The file's path at the sender.</summary>
        public string OriginPath { get; set; }
        /// <summary>Where the accepter saves it; set once the accepter takes the file.</summary>
        public string LocalSavePath { get; set; }
        public ulong TotalSize { get; set; }
    }

    /// <summary>
    /// What a resumed transfer already holds; null when a transfer starts from the beginning.
    /// </summary>
    public class ImResumedProjectItem
    {
    }
}
