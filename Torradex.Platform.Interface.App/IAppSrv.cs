/*
 * Declares WCF contracts for an application-registration service: data types for an enterprise, a
 * user and a piece of software, plus three service interfaces. IAppSrv returns a SoftInfo from
 * Register, takes the enterprise along with an ip and port passed as strings in AfterRegister, and
 * receives users through PushUser. A separate contract serves files as streams and takes a
 * heartbeat, and a sessionless contract takes login calls. No call order is enforced by these
 * declarations.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Torradex.Platform.Interface.App
{
    /// <summary>
    /// Only members marked DataMember are serialized, and their names form the wire contract, so
    /// renaming one breaks clients built against it.
    /// </summary>
    [DataContract]
    public class EnterPriseInfo
    {
        [DataMember]
        public Int32 Id { get; set; }
        [DataMember]
        public String Code { get; set; }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public String Sname { get; set; }
        [DataMember]
        public String Address { get; set; }
        [DataMember]
        public String Representor { get; set; }
        [DataMember]
        public Byte[] Logo { get; set; }
    }
    /// <summary>
    /// UserInfo has no DataContract attribute, so DataContractSerializer treats it as a plain type
    /// and serializes its public read-write properties.
    /// </summary>
    public class UserInfo
    {
        private int _entId;

        public int EntId
        {
            get { return _entId; }
            set { _entId = value; }
        }

        private int _id;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _orgId;

        public string OrgId
        {
            get { return _orgId; }
            set { _orgId = value; }
        }

        private string _simplespell;

        public string Simplespell
        {
            get { return _simplespell; }
            set { _simplespell = value; }
        }

    }
    [DataContract]
    public class SoftInfo
    {
        [DataMember]
        public String SoftId { get; set; }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public String Pwd { get; set; }
        [DataMember]
        public String Description { get; set; }
        [DataMember]
        public Byte[] SoftImage { get; set; }
        [DataMember]
        public Int32 Architecture { get; set; }
        [DataMember]
        public Int32 AppType { get; set; }
        [DataMember]
        public String MainUrl { get; set; }
        [DataMember]
        public String HandleUrl { get; set; }
        [DataMember]
        public Int32 Layout { get; set; }
        [DataMember]
        public String MainProgram { get; set; }
    }
    [ServiceContract]
    public interface IAppSrv
    {
        [OperationContract]
        SoftInfo Register();
        [OperationContract]
        void AfterRegister(EnterPriseInfo entInfo, String ip, String port);
        [OperationContract]
        void PushUser(UserInfo uinfo);
    }

    [ServiceContract]
    public interface IClientDownSrv
    {
        /// <summary>
        /// WCF sends the returned Stream as the message body; whether it is actually streamed or
        /// buffered depends on the binding's transfer mode.
        /// </summary>
        [OperationContract]
        System.IO.Stream DownFile(String fileName);
        [OperationContract]
        void BeatHart();
    }

    /// <summary>
    /// SessionMode.NotAllowed makes WCF reject any binding that would open a session, so each
    /// LoginOp call stands alone.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.NotAllowed)]
    public interface IAppClientOpSrv
    {
        [OperationContract]
        void LoginOp(string softId, string recommandUserId);
    }
}
