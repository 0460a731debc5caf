using System;
using System.Collections.Generic;
using Torradex.Platform.ImInterface.Entity;

namespace Torradex.Platform.ImInterface.Outter
{
    /// <summary>
    /// Sends files to other users: a request that the accepter takes or rejects, then the
    /// transfer with its events on both sides.
    /// </summary>
    public interface IImFileOutter
    {
        /// <summary>projectID, senderID, fileName, totalSize, resumedProjectItem, comment.</summary>
        event Action<string, string, string, ulong, ImResumedProjectItem, string> FileRequestReceived;
        /// <summary>Raised at the sender: true when the accepter takes the file.</summary>
        event Action<ImTransferingProject, bool> FileResponseReceived;

        bool Initialized { get; }
        void Initialize(string currentUserID);
        ImFileTransferingEvents FileReceivingEvents { get; }
        ImFileTransferingEvents FileSendingEvents { get; }

        void BeginReceiveFile(string projectID, string savePath);
        void BeginSendFile(string accepterID, string fileOrDirPath, string comment, out string projectID);
        void BeginSendFile(string accepterID, string fileOrDirPath, string comment, ImSendingFileParas paras, out string projectID);
        void CancelAllTransfering();
        void CancelTransfering(string projectID);
        void CancelTransferingAbout(string destUserID);
        List<string> GetTransferingAbout(string destUserID);
        ImTransferingProject GetTransferingProject(string projectID);
        void RejectFile(string projectID);
    }
}
