using System;
using System.Runtime.Serialization;

namespace Torradex.Winform.Contorls.Chart
{
    /// <summary>
    /// 流程图元素（项、阶段、模块、连接线）的基类
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class FlowElement
    {
        /// <summary>
        /// 获取或设置标识
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// 获取或设置文本
        /// </summary>
        [DataMember]
        public string Text { get; set; }
    }
}
