/*
 * Adds a design-time verb to the designed component that shows an about box for that component
 * when chosen.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Util.Localization;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Text;

namespace C1.C1Excel.Design
{
	internal class C1XLBookDesigner : ComponentDesigner
	{
		public override void Initialize(IComponent component)
		{
			// Base initialization records the component, which ShowAboutBox later reads through
			// base.Component.
			base.Initialize(component);
			this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("About C1Excel..."), new EventHandler(this.ShowAboutBox)));
		}

		private void ShowAboutBox(object sender, EventArgs e)
		{
			C1.Win.ProviderInfo.ShowAboutBox(base.Component);
		}
	}
}
