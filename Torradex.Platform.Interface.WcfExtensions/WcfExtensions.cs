/*
 * Carries a token from WCF clients to services in a SOAP header named by AppContext's two
 * constants. On the client, ContextSendInspector cuts the endpoint address back to its base, looks
 * that base up in a process-wide table filled by SetTokenId, and attaches the token found. On the
 * service, ContextReceivalCallContextInitializer copies the header into the thread-static TokenId
 * before each operation runs and clears it afterwards, so operation code reads the caller's token
 * from TokenId. ContextPropagationBehaviorAttribute installs these pieces, either as an attribute
 * or through ContextPropagationBehaviorElement in configuration.
 */
using System;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Collections.ObjectModel;
using System.Collections;
using System.ServiceModel.Security;

namespace Torradex.Platform.Interface.WcfExtensions
{
    #region AppContext

    /// <summary>
    /// AppContext对象.该类中自定义全局方法、全局类型、全局变量的声明。
    /// </summary>
    public class AppContext
    {
        /// <summary>
        /// Token的局部变量
        /// </summary>
        [ThreadStatic]
        static string tokenId;

        /// <summary>
        /// The name of the header that will carry the context.
        /// </summary>
        public const string ContextHeaderLocalName = "AppContext";

        /// <summary>
        /// The namespace for the context header.
        /// </summary>
        public const string ContextHeaderNamespace = "http://www.torradex.example";

        /// <summary>
        /// Each thread sees its own value because the backing field is ThreadStatic. On a service
        /// it holds the incoming token only between BeforeInvoke and AfterInvoke, and is null
        /// otherwise.
        /// </summary>
        public static string TokenId
        {
            get
            {
                return tokenId;
            }
            set
            {
                tokenId = value;
            }
        }

        /// <summary>
        /// This table is shared by all threads, unlike TokenId. Its synchronized wrapper lets
        /// SetTokenId and GetTokenId run from different threads.
        /// </summary>
        static Hashtable hbTokenId = Hashtable.Synchronized(new Hashtable());
        //根据 网址{RemoteAddress} 返回 Token
        public static string GetTokenId(string remoteAddress)
        {
            // An address that was never set yields an empty string, not null, so the client still
            // sends the header, just with empty content.
            if (hbTokenId.Contains(remoteAddress))
                return Convert.ToString(hbTokenId[remoteAddress]);
            else
                return "";
        }

        public static void SetTokenId(string remoteAddress, string tokenId)
        {
            // Setting the same address again overwrites the earlier token. The key must match the
            // base form built in BeforeSendRequest, ending at the last slash, or lookups will miss
            // it.
            hbTokenId[remoteAddress] = tokenId;
        }
    }
    #endregion



    #region ContextSendInspector
    /// <summary>
    /// Responsible for sending a SOAP header for passing around data.
    /// </summary>
    public class ContextSendInspector : IClientMessageInspector
    {
        #region IExtension Members

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            String remoteAddress = channel.RemoteAddress.ToString();
            int index = remoteAddress.LastIndexOf("/");
            string baseAddress = remoteAddress.Substring(0, index + 1);

            MessageHeader header = MessageHeader.CreateHeader(
                AppContext.ContextHeaderLocalName,
                AppContext.ContextHeaderNamespace,
                AppContext.GetTokenId(baseAddress));
            request.Headers.Add(header);
            // No correlation state is needed, because AfterReceiveReply does nothing with the
            // reply.
            return null;
        }
        #endregion
    }
    #endregion


    #region ContextReceivalCallContextInitializer
    /// <summary>
    /// Responsible for receiving and distributing the SOAP header that contains the context.
    /// </summary>
    public class ContextReceivalCallContextInitializer : ICallContextInitializer
    {

        #region ICallContextInitializer Members

        /// <summary>
        /// Service threads are reused across calls, so without this reset a later call on the same
        /// thread could read the previous caller's token.
        /// </summary>
        public void AfterInvoke(object correlationState)
        {
            // Clean up the thread property
            AppContext.TokenId = null;
        }

        public object BeforeInvoke(InstanceContext instanceContext, IClientChannel channel, Message message)
        {
            // MessageHeaders.GetHeader throws when the header is missing, so a caller without this
            // behavior fails here before the operation runs.
            AppContext.TokenId = message.Headers.GetHeader<string>(AppContext.ContextHeaderLocalName, AppContext.ContextHeaderNamespace);
            return null;
        }

        #endregion
    }
    #endregion

    #region ContextPropagationBehaviorAttribute

    /// <summary>
    /// Required to allow the context to be propagated on a service or client.
    /// </summary>
    public class ContextPropagationBehaviorAttribute : Attribute, IServiceBehavior, IEndpointBehavior
    {
        #region IServiceBehavior Members

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Every operation on every endpoint of the host gets its own initializer, so all of
            // them receive the token.
            foreach (ChannelDispatcher csChannelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                foreach (EndpointDispatcher csEndpointDispatcher in csChannelDispatcher.Endpoints)
                {
                    foreach (DispatchOperation csDispatchOperation in csEndpointDispatcher.DispatchRuntime.Operations)
                    {
                        csDispatchOperation.CallContextInitializers.Add(new ContextReceivalCallContextInitializer());
                    }
                }
            }
        }
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
        #endregion

        #region IEndpointBehavior Members

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// This runs only for client endpoints, and it adds the inspector that stamps each outgoing
        /// request.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // This is how we add a message inspector
            clientRuntime.MessageInspectors.Add(new ContextSendInspector());
        }

        /// <summary>
        /// Unlike the service-level method, this covers only the operations of the one endpoint the
        /// behavior is attached to.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            foreach (DispatchOperation csDispatchOperation in endpointDispatcher.DispatchRuntime.Operations)
            {
                csDispatchOperation.CallContextInitializers.Add(new ContextReceivalCallContextInitializer());
            }
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        #endregion IEndpointBehavior Members
    }
    #endregion

    #region ContextPropagationBehaviorElement

    /// <summary>
    /// Exposes the ContextPropagationBehavior through configuration.
    /// </summary>
    public class ContextPropagationBehaviorElement : BehaviorExtensionElement
    {

        #region BehaviorExtensionElement Members

        /// <summary>
        /// Gets the behaviour type for the extension.
        /// </summary>
        /// <value> The type of the behavior. </value>
        public override Type BehaviorType
        {
            // Configuration uses this type to recognise the extension.
            get { return typeof(ContextPropagationBehaviorAttribute); }
        }

        /// <summary>
        /// Creates the behaviour for the extension.
        /// </summary>
        /// <returns> The behavior. </returns>
        protected override object CreateBehavior()
        {
            // Each configured behavior element creates a new attribute instance, which then wires
            // the inspector or initializers like the attribute form does.
            return new ContextPropagationBehaviorAttribute();
        }

        #endregion BehaviorExtensionElement Members
    }
    #endregion
}
