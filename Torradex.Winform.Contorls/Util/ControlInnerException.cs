using System;

namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// 控件内部异常，包装引起它的原始异常
    /// </summary>
    [Serializable]
    public class ControlInnerException : Exception
    {
        public ControlInnerException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
    }
}
