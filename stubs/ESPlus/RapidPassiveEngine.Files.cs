// Stand-in for the ESPlus client engine's file transfer: requests, answers and cancels go through the ServerHub,
// which copies the file. Written from ImImpl's calls only.
using System.Collections.Generic;
using ESBasic;
using ESPlus.Application.FileTransfering;
using ESPlus.FileTransceiver;

namespace ESPlus.Rapid
{
    public partial class RapidPassiveEngine
    {
        public event CbFileRequestReceived FileRequestReceived;
        public event CbGeneric<TransferingProject, bool> FileResponseReceived;
        public FileTransferingEvents FileReceivingEvents { get; } = new FileTransferingEvents();
        public FileTransferingEvents FileSendingEvents { get; } = new FileTransferingEvents();

        /// <summary>Files go through the hub the engine logged on to, so the outter is ready once it is connected.</summary>
        public bool Initialized { get { return Connected; } }

        /// <summary>The hub knows the user from the log-on: there is nothing more to set up.</summary>
        public void Initialize(string currentUserID)
        {
        }

        public void BeginSendFile(string accepterID, string fileOrDirPath, string comment, out string projectID)
        {
            BeginSendFile(accepterID, fileOrDirPath, comment, null, out projectID);
        }

        /// <summary>Offers the file to accepterID, who answers with BeginReceiveFile or RejectFile.</summary>
        public void BeginSendFile(string accepterID, string fileOrDirPath, string comment, SendingFileParas paras, out string projectID)
        {
            projectID = Hub.Offer(this, accepterID, fileOrDirPath, comment, paras).ProjectID;
        }

        /// <summary>Takes the file; savePath is the file to write, or a folder to write it into.</summary>
        public void BeginReceiveFile(string projectID, string savePath)
        {
            Hub.Respond(this, projectID, savePath, true);
        }

        public void RejectFile(string projectID)
        {
            Hub.Respond(this, projectID, null, false);
        }

        public void CancelTransfering(string projectID)
        {
            Hub.Cancel(projectID, this, false);
        }

        public void CancelTransferingAbout(string destUserID)
        {
            GetTransferingAbout(destUserID).ForEach(CancelTransfering);
        }

        public void CancelAllTransfering()
        {
            GetTransferingAbout(null).ForEach(CancelTransfering);
        }

        /// <summary>The projects between this user and destUserID (null: everyone), either way.</summary>
        public List<string> GetTransferingAbout(string destUserID)
        {
            return Hub.ProjectsBetween(CurrentUserID, destUserID);
        }

        public TransferingProject GetTransferingProject(string projectID)
        {
            return Hub.GetProject(projectID);
        }

        internal void RaiseFileRequest(TransferingProject project, string comment)
        {
            FileRequestReceived?.Invoke(project.ProjectID, project.SenderID, project.ProjectName, project.TotalSize, null, comment);
        }

        internal void RaiseFileResponse(TransferingProject project, bool accepted)
        {
            FileResponseReceived?.Invoke(project, accepted);
        }
    }
}
