#pragma warning disable 1591

namespace Pal.BendGlassCal.CenterUserSrv {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CenterUserSrv.IUserExSrv")]
    public interface IUserExSrv {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserExSrv/FindByUserId", ReplyAction="http://tempuri.org/IUserExSrv/FindByUserIdResponse")]
        Pal.BendGlassCal.CenterUserSrv.UserInfo FindByUserId(string authCode, int entId, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserExSrv/Register", ReplyAction="http://tempuri.org/IUserExSrv/RegisterResponse")]
        string Register(string userName, string pwd, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserExSrv/Register2", ReplyAction="http://tempuri.org/IUserExSrv/Register2Response")]
        string Register2(string userName, string pwd, string email, string softId, string recommandId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserExSrv/IsEmailExist", ReplyAction="http://tempuri.org/IUserExSrv/IsEmailExistResponse")]
        bool IsEmailExist(string email);
    }
}

#pragma warning restore 1591
