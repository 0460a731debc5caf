/*
 * Carries a report to save-event handlers, along with a stream and template text that either side
 * may fill in after construction.
 */
using System;
using System.IO;
using DevExpress.XtraReports.UI;

namespace Torradex.Winform.Contorls.Reporter
{
	public class SaveReportEventArgs:EventArgs
	{
		private XtraReport _report;
		private Stream _stream;
		private string _templateContent;

		/// <summary>
		/// Only the report is set here; Stream and TemplateContent start null.
		/// </summary>
		public SaveReportEventArgs(XtraReport report)
		{
			Report = report;
		}

		public XtraReport Report
		{
			get
			{
				return _report;
			}
			set
			{
				_report = value;
			}
		}

		public System.IO.Stream Stream
		{
			get
			{
				return _stream;
			}
			set
			{
				_stream = value;
			}
		}

		public string TemplateContent
		{
			get
			{
				return _templateContent;
			}
			set
			{
				_templateContent = value;
			}
		}
	}
}
