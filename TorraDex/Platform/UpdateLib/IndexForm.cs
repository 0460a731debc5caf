/*
 * Shows a small topmost window while a background worker looks for a service URL that answers,
 * then closes with Yes and exposes that URL's host through Ip, or closes with No. Load starts the
 * worker, DoWork probes the URLs in list order, and RunWorkerCompleted sets DialogResult, which
 * ends the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorraDex.Platform.UpdateLib.ClientDownSrv;
using TorraDex.Platform.UpdateLib.Properties;
using log4net;
using System.Net.NetworkInformation;

namespace TorraDex.Platform.UpdateLib
{
    public partial class IndexForm : Form
    {
        public IndexForm(List<string> serverUrls)
        {
            InitializeComponent();
            _serverUrls = serverUrls;
            // With one URL the form is cut to 70 pixels, so the cancel button placed at y 70 falls
            // outside it.
            if(_serverUrls.Count==1)
            {
                this.Size = new Size(280, 70); 
            }
            else
            {
                this.Size = new Size(280, 100); 
            }
            
        }
        /// <summary>
        /// Holds the host only after a Yes result; otherwise it stays empty.
        /// </summary>
        internal string Ip
        {
            get { return _ip; }
        }
        List<String> _serverUrls = new List<string>();
        ILog _logger=log4net.LogManager.GetLogger(typeof (IndexForm));
        private string _ip=string.Empty;
        private void IndexForm_Load(object sender, EventArgs e)
        {
            networkConnectAscx1.Image = Resources.icon;
            bgwDetectNet.RunWorkerAsync();
        }

        private void bgwDetectNet_DoWork(object sender, DoWorkEventArgs e)
        {
            var ping = new Ping();
            foreach (var url in _serverUrls)
            {
                var uri = new Uri(url);
                var ip = uri.Host;
                // A single URL gets no ping and no try/catch, so a failed heartbeat reaches
                // RunWorkerCompleted as e.Error.
                if(_serverUrls.Count==1)
                {
                    var client = new ClientDownSrvClient("BasicHttpBinding_IClientDownSrv", url);
                    client.BeatHart();
                    client.Close();
                    e.Result = ip;
                }
                else
                {
                    
                  try
                  {
                      // After a cancel request, each remaining URL is skipped, so the loop ends
                      // with no result.
                      if (bgwDetectNet.CancellationPending)
                          continue;
                      //界面信息 显示IP
                      this.Invoke(new Action<string>(UpdateUI), ip);
                      // Waits up to 100 ms. Only a host that replies is then checked with the
                      // heartbeat call.
                      var reply = ping.Send(ip, 100);
                      if (reply != null && reply.Status == IPStatus.Success)
                      {
                          var client = new ClientDownSrvClient("BasicHttpBinding_IClientDownSrv", url);
                          client.BeatHart();
                          client.Close();
                          e.Result = ip;
                          break;
                      }  
                  }
                  catch(Exception exception) //当ip不存在也会抛异常
                  {
                  }
                  
                }
                
            }
        }

        private void UpdateUI(string ip)
        {
            lblInfo.Text = string.Format("正在检测网络 {0} ...", ip);
        }

        private void bgwDetectNet_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _logger.Error(e.Error);
                DialogResult=DialogResult.No;
                return;
            }
            // A null result covers both a cancel and a run where no host answered.
            if(e.Result!=null)
            {
                _ip = e.Result.ToString();
                DialogResult = DialogResult.Yes;
            }
            else
            {
                DialogResult = DialogResult.No;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            bgwDetectNet.CancelAsync();

        }
    }
}
