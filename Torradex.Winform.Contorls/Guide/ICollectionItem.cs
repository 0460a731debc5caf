using System;

namespace Torradex.Winform.Contorls.Guide
{
    /// <summary>
    /// 集合项。
    /// </summary>
    public interface ICollectionItem
    {
        /// <summary>
        /// 已改变。
        /// </summary>
        event EventHandler Changed;
    }
}
