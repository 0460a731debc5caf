using System;

namespace Torradex.Platform.ImInterface.Entity
{
    /// <summary>
    /// Why a file transfer stopped before it completed.
    /// </summary>
    public enum ImFileTransDisrupttedType
    {
        ActiveCancel,
        DestCancel,
        DestOffline,
        InnerError
    }

    /// <summary>
    /// The events of file transfers in one direction (sending or receiving). The engine raises
    /// them through the On* methods.
    /// </summary>
    public class ImFileTransferingEvents
    {
        public event Action<ImTransferingProject> FileTransStarted;
        public event Action<ImTransferingProject> FileResumedTransStarted;
        public event Action<ImTransferingProject> FileTransCompleted;
        public event Action<ImTransferingProject, ImFileTransDisrupttedType> FileTransDisruptted;
        /// <summary>projectID, total bytes, bytes transfered so far.</summary>
        public event Action<string, ulong, ulong> FileTransProgress;

        public void OnFileTransStarted(ImTransferingProject project)
        {
            FileTransStarted?.Invoke(project);
        }

        public void OnFileResumedTransStarted(ImTransferingProject project)
        {
            FileResumedTransStarted?.Invoke(project);
        }

        public void OnFileTransCompleted(ImTransferingProject project)
        {
            FileTransCompleted?.Invoke(project);
        }

        /// <summary>
        /// Takes the engine's own disruption enum, whose values line up with ImFileTransDisrupttedType.
        /// </summary>
        public void OnFileTransDisruptted(ImTransferingProject project, Enum type)
        {
            FileTransDisruptted?.Invoke(project, (ImFileTransDisrupttedType)Convert.ToInt32(type));
        }

        public void OnFileTransProgress(string projectID, ulong total, ulong transfered)
        {
            FileTransProgress?.Invoke(projectID, total, transfered);
        }
    }
}
