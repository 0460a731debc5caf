namespace Pal.BendGlassCal.CenterUserSrv
{
    /// <summary>
    /// The user centre's user info: the same user that the app server declares, under this contract's namespace.
    /// Like its base it has no [DataContract] (a data contract cannot derive from a type without one), so its
    /// contract is inferred from the public properties.
    /// </summary>
    public class UserInfo : Torradex.Platform.Interface.App.UserInfo
    {
    }
}
