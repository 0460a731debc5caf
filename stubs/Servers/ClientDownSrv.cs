// Stand-in for the update download server (IClientDownSrv), which is not in the tree: streams files from a folder.
using System;
using System.IO;
using System.ServiceModel;
using Torradex.Platform.Interface.App;

namespace Servers
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ClientDownSrv : IClientDownSrv
    {
        readonly string folder;

        public ClientDownSrv(string folder)
        {
            this.folder = folder ?? ".";
        }

        public Stream DownFile(string fileName)
        {
            Console.WriteLine("ClientDownSrv: DownFile({0})", fileName);
            return File.OpenRead(Path.Combine(folder, fileName));
        }

        public void BeatHart()
        {
            Console.WriteLine("ClientDownSrv: BeatHart()");
        }
    }
}
