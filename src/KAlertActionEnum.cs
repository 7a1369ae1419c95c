/*
 * Lists the alert delivery kinds. InValid is -1, below the zero-based values of the real kinds.
 */
using System.Windows.Forms;
using Png;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;

namespace Dalnovia
{
	public enum KAlertActionEnum
	{
		TextMessage	= 0,
			EMail		= 1,
			PhoneCall	= 2,
			BBPin		= 3,
			InValid	= -1,
	} // enum KAlertActionEnum
} // namespace Dalnovia
