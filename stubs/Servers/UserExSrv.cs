// Stand-in for the user centre service (IUserExSrv), which is not in the tree: keeps registered users in memory.
using System.Collections.Generic;
using System.ServiceModel;
using Pal.BendGlassCal.CenterUserSrv;

namespace Servers
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class UserExSrv : StandIn, IUserExSrv
    {
        class User
        {
            public UserInfo Info;
            public string Pwd, Email, SoftId, RecommandId;
        }

        readonly List<User> users = new List<User>();

        public UserInfo FindByUserId(string authCode, int entId, int userId)
        {
            User user = users.Find(u => u.Info.Id == userId);
            Trace("FindByUserId({0}) -> {1}", userId, user == null ? "none" : user.Info.Name);
            return user == null ? null : user.Info;
        }

        public string Register(string userName, string pwd, string email)
        {
            return Register2(userName, pwd, email, null, null);
        }

        /// <summary>Adds the user and answers with its new id.</summary>
        public string Register2(string userName, string pwd, string email, string softId, string recommandId)
        {
            User user = new User { Info = new UserInfo { Id = users.Count + 1, Name = userName }, Pwd = pwd, Email = email, SoftId = softId, RecommandId = recommandId };
            users.Add(user);
            Trace("Register({0}, {1}, soft {2}, referrer {3}) -> {4}", userName, email, softId, recommandId, user.Info.Id);
            return user.Info.Id.ToString();
        }

        public bool IsEmailExist(string email)
        {
            bool exists = users.Exists(u => u.Email == email);
            Trace("IsEmailExist({0}) -> {1}", email, exists);
            return exists;
        }
    }
}
