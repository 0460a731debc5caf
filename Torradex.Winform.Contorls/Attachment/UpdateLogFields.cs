/*
 * Holds three independent settable strings with no validation or logic; unassigned properties stay
 * null.
 */
using System.Windows.Forms;
using Torradex.Winform.Contorls;

namespace Torradex.Winform.Contorls.Attachment
{
    public class UpdateLogFields
    {
        public string ModifyUserField { get; set; }
        public string ModifyDateField { get; set; }
        public string VersionCodeField { get; set; }

    }
}
