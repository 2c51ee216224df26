/*
 * A search popup for estimated valuations that keeps results to a single application type. A
 * caller opens it with InitView(modal, key), which stores the key in the session. PerformSearch
 * reads that key back and adds a filter on it to the user's criteria. CleanUpStateSettings removes
 * the key.
 */
using System;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Field.Table;
using Welririx.Search;

namespace Welririx.CDR.Building
{
	public class BldgEstimatedValuationPopupApplet : Welririx.Search.SearchApplet
	{		
		public BldgEstimatedValuationPopupApplet():base()
		{
			DefaultTitle = "Job Estimation Popup";
		}

		#region Protected Methods

		/// <summary>
		/// Property for storing the application TYPE key in VolatileContext
		/// </summary>
		protected string SessionApplTypeKey
		{
			get
			{
				// The instance id prefix keeps the keys of separate popup instances in one session
				// apart. For example, instance "7" uses "7_APPLTYPEKEY".
				return (VContext.InstanceId + "_APPLTYPEKEY");
			}
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Init View Overloaded
		/// </summary>
		/// <returns></returns>
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/BldgEstimatedValuationPopup.ascx");
		}

		public Result InitView(bool modal)
		{
			return base.InitView(modal, true, PagePath + "/BldgEstimatedValuationPopup.ascx");
		}

		public Result InitView(bool modal, int nBldgApplTypeKey)
		{
			Result result = InitView(modal);		

			// store the App Type key
			base.VContext.Session[SessionApplTypeKey] = nBldgApplTypeKey;

			return result;
		}
		#endregion

		#region Control Event Handlers
		protected override Result PerformSearch(Welririx.Core.Data.DBOperativeCollection wheres, bool substitute)
		{
			Result result = Result.Success;
			// retrieve the app type we are filtering on
			int nApplType = (int) VContext.Session[SessionApplTypeKey];

			if (wheres == null)
			{
				wheres = new DBOperativeCollection();
			}
			else if (wheres.Count > 0 && wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
			{
				// Only the first criterion is checked. If its value is an empty string, such as a
				// blank search box, it is dropped so it does not narrow the search.
				wheres.RemoveAt(0);
			}
			if (wheres != null)
			{
				// The type filter is added even when no other criteria remain.
				wheres.Add(new IDOperativeByCommonID("CDR.Building",
													"EstimatedValuation.ApplicationType.ApplicationTypeKey", 
													ComparisonOperator.Equal, 
													nApplType));
	
				result = base.PerformSearch(wheres,substitute);
			}
			return result;
		}

		protected override void CleanUpStateSettings()
		{
			if (VContext.Session != null )
				if ( VContext.Session[SessionApplTypeKey] != null)
					VContext.Session.Remove(SessionApplTypeKey);

			base.CleanUpStateSettings();
		}

		#endregion
	}
}
