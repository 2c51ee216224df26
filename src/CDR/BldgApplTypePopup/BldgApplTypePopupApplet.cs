using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR.Building
{
	/// <summary>
	/// Search popup over the application types; its rows carry ApplicationType.ApplicationTypeKey and ApplicationType.ApplicationType.
	/// </summary>
	public class BldgApplTypePopupApplet : SearchApplet
	{
		public BldgApplTypePopupApplet() : base()
		{
			DefaultTitle = "Application Type Popup";
		}

		public Result InitView(bool modal, bool popup)
		{
			return base.InitView(modal, popup, PagePath + "/BldgApplTypePopup.ascx");
		}
	}
}
