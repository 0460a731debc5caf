using System;
using System.IO;
using DevExpress.XtraReports.UI;

namespace Torradex.Winform.Contorls.Reporter
{
	public class SaveReportEventArgs:EventArgs
	{
		private XtraReport dr;
		private Stream ds;
		private string dt;

		/// <summary>
		/// Only Report is set here; Stream and TemplateContent stay null until someone assigns
		/// them.
		/// </summary>
		public SaveReportEventArgs(XtraReport report)
		{
			Report = report;
		}

		public XtraReport Report
		{
			get
			{
				return dr;
			}
			set
			{
				dr = value;
			}
		}

		public System.IO.Stream Stream
		{
			get
			{
				return ds;
			}
			set
			{
				ds = value;
			}
		}

		public string TemplateContent
		{
			get
			{
				return dt;
			}
			set
			{
				dt = value;
			}
		}
	}
}
