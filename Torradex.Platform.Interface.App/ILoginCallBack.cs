/*
 * Defines one WCF operation that delivers a token id one-way.
 */
namespace Torradex.Platform.Interface.App
{
    using System.ServiceModel;

    public interface ILoginCallBack
    {
        /// <summary>
        /// The caller gets no reply and sees no service faults.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AfterLogin(string tokenId);
    }
}
