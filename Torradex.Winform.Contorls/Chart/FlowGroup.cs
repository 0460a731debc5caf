/*
 * Defines a serializable group in a flow chart: a FlowElement that holds its FlowItem list, a link
 * to its owning FlowModule, an arrow direction and a visibility flag. Only HeadDirection and
 * Visible carry [DataMember] in this class, so the module link and the item list are not written
 * by the data-contract serializer.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torradex.Winform.Contorls.Util;

#endregion

namespace Torradex.Winform.Contorls.Chart
{
    /// <summary>
    /// 阶段
    /// </summary>
    [Serializable]
    [DataContract]
    public class FlowGroup : FlowElement
    {
        #region Fields

        private DirectionLocation _headDirection = DirectionLocation.None;

        /// <summary>
        /// Owning module; null after the parameterless constructor until code in this assembly
        /// assigns Module.
        /// </summary>
        private FlowModule _module = null;

        private List<FlowItem> _items = null;

        private bool _visible = true;

        #endregion

        #region Constructors and Destructors

        public FlowGroup() { this._items = new List<FlowItem>(); }

        public FlowGroup(FlowModule module)
            : this() { this._module = module; }

        #endregion

        #region Public Properties

        public FlowModule Module { get { return _module; } internal set { this._module = value; } }

        /// <summary>
        /// 获取或设置箭头位置
        /// </summary>
        [DataMember]
        public DirectionLocation HeadDirection
        {
            get { return this._headDirection; }
            set { this._headDirection = value; }
        }

        /// <summary>
        /// 获取或设置是否显示
        /// </summary>
        [DataMember]
        public bool Visible
        {
            get { return this._visible; }
            set { this._visible = value; }
        }

        /// <summary>
        /// 获取对象集合
        /// </summary>
        public List<FlowItem> Items
        {
            get
            {
                // Data-contract deserialization does not run constructors, so _items can be null
                // on a deserialized group; the list is created here on first access instead.
                if (this._items == null) { this._items = new List<FlowItem>(); }
                return _items;
            }
        }

        #endregion
    }
}
