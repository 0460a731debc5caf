/*
 * Adapts an IImCustomizeHandler to the ESPlus ICustomizeHandler callback interface, so incoming
 * custom information and queries reach the IM-level handler. Both callbacks treat a null or empty
 * sender ID as a message from the server and route it to the FromServer variant, which takes no
 * sender. Any other ID goes to the per-user method along with the sender.
 */
#region using directives

using ESPlus.Application.CustomizeInfo;
using Torradex.Platform.ImInterface.Handler;

#endregion

namespace Torradex.Platform.ImImpl.Handler
{
    internal class ImCustomizeHandler : ICustomizeHandler
    {
        private IImCustomizeHandler _handler = null;
        internal ImCustomizeHandler(IImCustomizeHandler handler)
        {
            _handler = handler;
        }
        #region ICustomizeHandler 成员

        public void HandleInformation(string sourceUserID, int informationType, byte[] info)
        {
            if (string.IsNullOrEmpty(sourceUserID))
            {
                _handler.HandleInformationFromServer(informationType, info);
            }
            else
            {
                _handler.HandleInformation(sourceUserID, informationType, info);
            }
        }

        public byte[] HandleQuery(string sourceUserID, int informationType, byte[] info)
        {
            if (string.IsNullOrEmpty(sourceUserID))
            {
                return _handler.HandleQueryFromServer(informationType, info);
            } 
            else
            {
                return _handler.HandleQuery(sourceUserID, informationType, info);
            }
        }
       
        #endregion
    }
}
