/*
 * Adapts the library's file-transfer outter to the product interface in both directions. Commands
 * such as starting, receiving, rejecting and cancelling transfers go straight to the library. The
 * library's request, response and progress callbacks come back as product events. Each
 * TransferingProject or ResumedProjectItem handed outward is copied into its product counterpart
 * by the Convert extension, which matches properties by name, and sending parameters are converted
 * the other way. Receiving and sending progress stay apart because each library event set is
 * routed to its own ImFileTransferingEvents object, exposed through FileReceivingEvents and
 * FileSendingEvents.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Torradex.Platform.ImInterface.Entity;
using Torradex.Platform.ImInterface.Outter;
using Torradex.Platform.ImImpl.Utils;
using ESPlus.Application.FileTransfering.Passive;  

namespace Torradex.Platform.ImImpl.Outter
{
    /// <summary>
    /// Wraps the library's file outter, re-raising its request, response and progress events with
    /// library objects converted to product types.
    /// </summary>
    class ImFileOuter : IImFileOutter
    {
        /// <summary>
        /// Private backing events let the public add and remove accessors stay on the interface
        /// while handlers are raised only from the library callbacks.
        /// </summary>
        event Action<string, string, string, ulong, ImResumedProjectItem, string> _FileRequestReceived;
        /// <summary>
        /// Handlers get the library callback's arguments in order: project ID, sender ID, file
        /// name, total size, resume item and comment.
        /// </summary>
        public event Action<string, string, string, ulong, ImResumedProjectItem, string> FileRequestReceived
        {
            add { _FileRequestReceived += value; }
            remove { _FileRequestReceived -= value; }
        }

        /// <summary>
        /// The bool is the library's accept flag, passed unchanged beside the converted project.
        /// </summary>
        event Action<ImTransferingProject, bool> _FileResponseReceived;
        public event Action<ImTransferingProject, bool> FileResponseReceived
        {
            add { _FileResponseReceived += value; }
            remove { _FileResponseReceived -= value; }
        }


        /// <summary>
        /// The single library object that every command and subscription goes through; it is set
        /// once in the constructor.
        /// </summary>
        private IFileOutter _fileOutter = null;
        /// <summary>
        /// Sending and receiving each get their own event object, so subscribers can tell direction
        /// apart; both exist before any library event can arrive.
        /// </summary>
        private ImFileTransferingEvents _fileReceivingEvents = new ImFileTransferingEvents();
        private ImFileTransferingEvents _fileSendingEvents = new ImFileTransferingEvents();

        /// <summary>
        /// Registers twelve library handlers: request and response, then five per direction. A null
        /// fileOutter throws NullReferenceException at the first subscription.
        /// </summary>
        internal ImFileOuter(IFileOutter fileOutter)
        {
            _fileOutter = fileOutter;
            // Library events are hooked in the constructor, so events fire only for handlers
            // attached after construction.
            _fileOutter.FileRequestReceived += new ESPlus.Application.FileTransfering.CbFileRequestReceived(_fileOutter_FileRequestReceived);
            // The response callback is bound here; its project argument is converted only when a
            // subscriber exists.
            _fileOutter.FileResponseReceived += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject, bool>(_fileOutter_FileResponseReceived);

            // 工程进度
            _fileOutter.FileReceivingEvents.FileResumedTransStarted += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject>(FileReceivingEvents_FileResumedTransStarted);
            // Each receiving-side event is bound to its FileReceivingEvents_ handler, which feeds
            // _fileReceivingEvents. Binding one to a sending handler would report a receive as a
            // send.
            _fileOutter.FileReceivingEvents.FileTransCompleted += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject>(FileReceivingEvents_FileTransCompleted);
            _fileOutter.FileReceivingEvents.FileTransDisruptted += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject, ESPlus.FileTransceiver.FileTransDisrupttedType>(FileReceivingEvents_FileTransDisruptted);
            _fileOutter.FileReceivingEvents.FileTransProgress += new ESPlus.FileTransceiver.CbFileSendedProgress(FileReceivingEvents_FileTransProgress);
            _fileOutter.FileReceivingEvents.FileTransStarted += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject>(FileReceivingEvents_FileTransStarted);



            // The sending side mirrors the receiving set one for one and feeds _fileSendingEvents.
            _fileOutter.FileSendingEvents.FileResumedTransStarted += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject>(FileSendingEvents_FileResumedTransStarted);
            _fileOutter.FileSendingEvents.FileTransCompleted += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject>(FileSendingEvents_FileTransCompleted);
            _fileOutter.FileSendingEvents.FileTransDisruptted += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject, ESPlus.FileTransceiver.FileTransDisrupttedType>(FileSendingEvents_FileTransDisruptted);
            _fileOutter.FileSendingEvents.FileTransProgress += new ESPlus.FileTransceiver.CbFileSendedProgress(FileSendingEvents_FileTransProgress);
            _fileOutter.FileSendingEvents.FileTransStarted += new ESBasic.CbGeneric<ESPlus.FileTransceiver.TransferingProject>(FileSendingEvents_FileTransStarted);
        }

        /// <summary>
        /// Checking for subscribers first avoids converting the project when nobody listens.
        /// </summary>
        private void _fileOutter_FileResponseReceived(ESPlus.FileTransceiver.TransferingProject project, bool accepted)
        {
            if (_FileResponseReceived != null)
            {
                // The handler gets a new ImTransferingProject that holds the library project's
                // property values as they were when the event fired.
                _FileResponseReceived(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>(), accepted);
            }
        }

        /// <summary>
        /// A null resumedFileItem reaches handlers as null, since Convert returns default for null
        /// input.
        /// </summary>
        private void _fileOutter_FileRequestReceived(string projectID, string senderID, string fileName, ulong totalSize, ESPlus.FileTransceiver.ResumedProjectItem resumedFileItem, string comment)
        {
            // With no subscriber, the request is dropped without converting the resume item.
            if (_FileRequestReceived != null)
            {
                // The IDs, file name, size and comment pass through unchanged; only the resume
                // item is converted.
                _FileRequestReceived(projectID, senderID, fileName, totalSize, resumedFileItem.Convert<ESPlus.FileTransceiver.ResumedProjectItem, ImResumedProjectItem>(), comment);
            }
        }

       

        #region 文件工程进度

        /// <summary>
        /// Each project handler converts the library project and calls the matching On method.
        /// Raising and subscriber checks are left to ImFileTransferingEvents.
        /// </summary>
        private void FileSendingEvents_FileTransStarted(ESPlus.FileTransceiver.TransferingProject project)
        {
            // The start notice goes to the sending events object only.
            this._fileSendingEvents.OnFileTransStarted(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>());
        }

        /// <summary>
        /// Progress carries only the project ID and byte counts, so no conversion is needed; for
        /// example total 1000 and transfered 250 means a quarter done.
        /// </summary>
        private void FileSendingEvents_FileTransProgress(string projectID, ulong total, ulong transfered)
        {
            this._fileSendingEvents.OnFileTransProgress(projectID, total, transfered);
        }

        /// <summary>
        /// The disruption type is passed on as the library's enum, not converted.
        /// </summary>
        private void FileSendingEvents_FileTransDisruptted(ESPlus.FileTransceiver.TransferingProject project, ESPlus.FileTransceiver.FileTransDisrupttedType disruptType)
        {
            this._fileSendingEvents.OnFileTransDisruptted(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>(), disruptType);
        }

        /// <summary>
        /// The completion notice is forwarded after conversion, and nothing is cleaned up here.
        /// </summary>
        private void FileSendingEvents_FileTransCompleted(ESPlus.FileTransceiver.TransferingProject project)
        {
            this._fileSendingEvents.OnFileTransCompleted(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>());
        }

        /// <summary>
        /// Kept separate from FileTransStarted, so subscribers can tell a resumed transfer from a
        /// fresh one.
        /// </summary>
        private void FileSendingEvents_FileResumedTransStarted(ESPlus.FileTransceiver.TransferingProject project)
        {
            this._fileSendingEvents.OnFileResumedTransStarted(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>());
        }

        /// <summary>
        /// The receiving handlers mirror the sending ones and differ only in targeting
        /// _fileReceivingEvents.
        /// </summary>
        private void FileReceivingEvents_FileTransStarted(ESPlus.FileTransceiver.TransferingProject project)
        {
            this._fileReceivingEvents.OnFileTransStarted(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>());
        }

        /// <summary>
        /// Raw counts are forwarded, so any percentage is left to subscribers.
        /// </summary>
        private void FileReceivingEvents_FileTransProgress(string projectID, ulong total, ulong transfered)
        {
            this._fileReceivingEvents.OnFileTransProgress(projectID, total, transfered);
        }

        /// <summary>
        /// As on the sending side, the library's disruption enum passes through unconverted.
        /// </summary>
        private void FileReceivingEvents_FileTransDisruptted(ESPlus.FileTransceiver.TransferingProject project, ESPlus.FileTransceiver.FileTransDisrupttedType disruptType)
        {
            this._fileReceivingEvents.OnFileTransDisruptted(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>(), disruptType);
        }

        /// <summary>
        /// The completion notice for a received project goes to the receiving events object.
        /// </summary>
        private void FileReceivingEvents_FileTransCompleted(ESPlus.FileTransceiver.TransferingProject project)
        {
            this._fileReceivingEvents.OnFileTransCompleted(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>());
        }

        /// <summary>
        /// A resumed receive is reported separately from a fresh start.
        /// </summary>
        private void FileReceivingEvents_FileResumedTransStarted(ESPlus.FileTransceiver.TransferingProject project)
        {
            this._fileReceivingEvents.OnFileResumedTransStarted(project.Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>());
        }

        #endregion

        /// <summary>
        /// The library's state is read on each access, and no copy is kept.
        /// </summary>
        bool IImFileOutter.Initialized
        {
            get { return _fileOutter.Initialized; }
        }

        /// <summary>
        /// The user ID is passed unchanged, and Initialized reflects the library's result
        /// afterwards.
        /// </summary>
        void IImFileOutter.Initialize(string currentUserID)
        {
            _fileOutter.Initialize(currentUserID);
        }

        /// <summary>
        /// The same object is returned on every access, so handlers attached once stay attached for
        /// the adapter's lifetime.
        /// </summary>
        ImFileTransferingEvents IImFileOutter.FileReceivingEvents
        {
            get { return _fileReceivingEvents; }
        }

        ImFileTransferingEvents IImFileOutter.FileSendingEvents
        {
            get { return _fileSendingEvents; }
        }

        /// <summary>
        /// The project ID and save path are passed to the library as given.
        /// </summary>
        void IImFileOutter.BeginReceiveFile(string projectID, string savePath)
        {
            _fileOutter.BeginReceiveFile(projectID, savePath);
        }

        /// <summary>
        /// The library assigns the project ID through the out parameter. Callers need it for
        /// CancelTransfering, GetTransferingProject and the progress events.
        /// </summary>
        void IImFileOutter.BeginSendFile(string accepterID, string fileOrDirPath, string comment, out string projectID)
        {
            _fileOutter.BeginSendFile(accepterID, fileOrDirPath, comment,  out projectID);
        }

       

        /// <summary>
        /// Parameters are mapped by property name, so only fields named alike in both types reach
        /// the library.
        /// </summary>
        void IImFileOutter.BeginSendFile(string accepterID, string fileOrDirPath, string comment, ImSendingFileParas paras, out string projectID)
        {
            // A null paras converts to null, and that null is what the library receives.
            ESPlus.FileTransceiver.SendingFileParas libraryParas = paras.Convert<ImSendingFileParas, ESPlus.FileTransceiver.SendingFileParas >();
            // The converted parameters and the other arguments go to the library's overload that
            // takes parameters.
            _fileOutter.BeginSendFile(accepterID, fileOrDirPath, comment, libraryParas, out projectID);
        }

        /// <summary>
        /// Cancels every transfer through the library in one call.
        /// </summary>
        void IImFileOutter.CancelAllTransfering()
        {
            _fileOutter.CancelAllTransfering();
        }

        /// <summary>
        /// Cancels one transfer, identified by the ID from BeginSendFile or a received request.
        /// </summary>
        void IImFileOutter.CancelTransfering(string projectID)
        {
            _fileOutter.CancelTransfering(projectID);
        }

        /// <summary>
        /// Cancels the transfers the library associates with the given user.
        /// </summary>
        void IImFileOutter.CancelTransferingAbout(string destUserID)
        {
            _fileOutter.CancelTransferingAbout(destUserID);
        }

        /// <summary>
        /// The library's list of project IDs is returned directly.
        /// </summary>
        System.Collections.Generic.List<string> IImFileOutter.GetTransferingAbout(string destUserID)
        {
            return _fileOutter.GetTransferingAbout(destUserID);
        }

        ImTransferingProject IImFileOutter.GetTransferingProject(string projectID)
        {
           // An unknown project ID maps to null if the library returns null.
           return _fileOutter.GetTransferingProject(projectID).Convert<ESPlus.FileTransceiver.TransferingProject, ImTransferingProject>();
        }

        /// <summary>
        /// The rejection goes to the library by project ID, and no product event is raised here.
        /// </summary>
        void IImFileOutter.RejectFile(string projectID)
        {
            _fileOutter.RejectFile(projectID);
        }
    }
}
