/*
 * Opens the building application page for an application started from a job estimation. InitView
 * registers the application in the component list and stores the estimate's key in state before
 * switching to the page. InitialLoad then reads that key back into the estimate label, and
 * CleanUpStateSettings drops it again.
 */
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Building
{
	/// <summary>
	/// A building application started from a job estimation: its type, the valuations handed over and the estimate's number.
	/// </summary>
	public class BuildingApplet : VisualApplet
	{
		private const string m_Bldg = "BuildingApplication";

		protected override string PageUrl
		{
			get
			{
				return PagePath + "/BuildingApplication.aspx";
			}
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("EstimatedValuationKey");
		}

		public Result InitView(IBuildingApplication application, IApplicationDetailCollection details, int estimatedValuationKey, IPlanCopyCollection plans)
		{
			Result result = Result.Success;
			CompList.Add(application, m_Bldg);
			SaveStateValue("EstimatedValuationKey", estimatedValuationKey);
			result = SetViewPage(PageUrl);
			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			// If the page has no lbEstimatedValuation control, the label step is skipped and the
			// load still reports success.
			Label estimateLabel = (Label) FindControl("lbEstimatedValuation");
			if (estimateLabel != null)
			{
				// The key comes back from state, so InitView must have stored it first. For a key
				// of 42 the label reads "From job estimation #42".
				estimateLabel.Text = "From job estimation #" + GetStateValue("EstimatedValuationKey");
			}
			return result;
		}
	}
}
