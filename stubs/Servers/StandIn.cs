// Stand-in base: what every stand-in service does on each call: print it, with the token header it came with.
using System;
using AppContext = Torradex.Platform.Interface.WcfExtensions.AppContext;

namespace Servers
{
    public abstract class StandIn
    {
        /// <summary>The token (WcfExtensions' AppContext.TokenId) that the last call carried.</summary>
        public string LastTokenId { get; private set; }

        protected void Trace(string format, params object[] args)
        {
            LastTokenId = AppContext.TokenId;
            Console.WriteLine("{0}: {1} [token {2}]", GetType().Name, string.Format(format, args), LastTokenId);
        }
    }
}
