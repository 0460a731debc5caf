// Stand-in for C1.Win.ProviderInfo, the maker's licence and About-box support, which is not served.
// No licence can be had here, so Validate always refuses; nothing passes it.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win
{
	/// <summary>
	/// Licence check and About box of the components.
	/// </summary>
	public static class ProviderInfo
	{
		/// <summary>
		/// Checks the licence of a component; there is none, so it always throws a LicenseException.
		/// </summary>
		public static void Validate(Type type, object instance)
		{
			throw new LicenseException(type, instance, string.Format("No valid licence was found for {0}.", type.FullName));
		}

		/// <summary>
		/// Shows the About box of a component.
		/// </summary>
		public static void ShowAboutBox(object component)
		{
			MessageBox.Show(component.GetType().Assembly.GetName().ToString(), "About " + component.GetType().Name);
		}
	}
}
