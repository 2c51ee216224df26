using System;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Building
{
	/// <summary>
	/// Info viewer for one estimated valuation and its detail rows. It keeps the EstimatedValuation
	/// and EstimatedValuationDetail components in CompList.
	/// </summary>
	public class BldgEstimatedValuationInfoViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		#region Class Members
		private const string m_EstimatedValuation						= "EstimatedValuation";
		private const string m_EstimatedValuationDetail					= "EstimatedValuationDetail";
		#endregion
	
		#region Public constructors

		public BldgEstimatedValuationInfoViewerApplet():base()
		{
		}
		#endregion

		#region Protected constructors
		protected override String PageUrl
		{
			get
			{
				return PagePath + "/BldgEstimatedValuationInfoViewer.aspx";
			}		
		}

		/// <summary>
		/// Property for storing the popup source in VolatileContext
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				return ( VContext.InstanceId + "_SOURCE");
			}
		}
		
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentAction");
			ClearStateValue("CurrentPage");
		}

		/// <summary>
		/// Initializes Component list. Some components have to be here
		/// for the sake of not rewritting some functions that are in the
		/// InfoviewService, others are used to keep the collaboration 
		/// diagram content.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues();

			if (result.IsSuccess)
			{	
			  	// After this clear, the GetByID checks below find nothing and fresh components are
			  	// created.
			  	if (CompList != null)
					CompList.Clear();

				if (CompList.GetByID(m_EstimatedValuation) == null)
				{
					IEstimatedValuation ie = (IEstimatedValuation) ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuation", null, CurrentUser);
					if (ie != null)
						CompList.Add(ie, m_EstimatedValuation);
				}

				if (CompList.GetByID(m_EstimatedValuationDetail) == null)
				{
					IEstimatedValuationDetail ied = (IEstimatedValuationDetail) ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuationDetail", null, CurrentUser);
					if (ied != null)
						CompList.Add(ied, m_EstimatedValuationDetail);
				}
			}

			return result;
		}
		#endregion

		#region Public Methods

		public override Result InitView()
		{
			Result result = Result.Success;
			result = OpenWindow(PageUrl, 800, 616);
			return result;
		}

		protected override Result InitialLoad()
		{
			return base.InitialLoad();
		}

		/// <summary>
		/// objKey must be a boxed int valuation key. The window opens whatever the load returned,
		/// since result is replaced by InitView().
		/// </summary>
		public override Result InitView(object objKey)
		{
			Result result = Result.Success;
			InitInfoViewer(objKey, m_EstimatedValuation);

			int nKey = (int) objKey;	

			IEstimatedValuation ie = (IEstimatedValuation) CompList.GetByID(m_EstimatedValuation);
			if (ie != null)
			{
				ie.EstimatedValuationKey = nKey;
				result = ie.LoadByKey();
			}

			result = InitView();
			return result;
		}

		/// <summary>
		/// Saves the Estimated Valuation.
		/// </summary>
		/// <returns></returns>
		public Result SaveEstimatedValuation()
		{
			Result result = Result.Success;

			if (ValidatePageControls())
			{
				IEstimatedValuation ie = (IEstimatedValuation) CompList.GetByID(m_EstimatedValuation);		
				if (ie != null)
				{
					// don't allow child records here
					result = ie.UpdateEstimatedValuation(false, 0, null);
					if (result.IsSuccess)
					{	
						// show a confirmation
						result = Page.AddCommand( new CmdUpdateRecordSuccess());
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Button handler to estimate fees. Calls the Fee Estimation Popup,
		/// passing a value indicating from where it is called,
		/// so the calculated fees will apply to the current estimation.
		/// </summary>
		/// <returns></returns>
		public Result OnEstimateFees()
		{
			Result result = Result.Success;

			IEstimatedValuation ied = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			// Fees are estimated only for a valuation whose key is above 1.
			if ((ied != null) && (ied.EstimatedValuationKey > 1))
			{
				string sApplet = "Welririx.CDR.Building.BldgEstimateFeesApplet";	
				object[] vals = new object[2];
				vals[0] = true;
				// First, pass the number that indicates that 
 				// it is called from here 
 				vals[1] = ied.EstimatedValuationKey;
				result = CallChildApplet(sApplet, null, vals);
			}

			return result;
		}

		/// <summary>
		/// Creates a new applcation, copies estimated fee details to
		/// application, and launches the applet
		/// </summary>
		/// <returns></returns>
		public Result OnStartApplication()
		{
			Result result = Result.Success;

			IEstimatedValuation ied = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			IBuildingApplication iApp = ServerApplication.NewComponent<IBuildingApplication>();
			IPlanCopyCollection planCopyCol = ServerApplication.NewComponent<IPlanCopyCollection>();
			IApplicationDetailCollection feesDetailCol = (IApplicationDetailCollection)NewComponent("Welririx.CDR.Building.ApplicationDetailCollection");

			// The application is started only when all four components exist; otherwise Success is
			// returned with nothing done.
			if (iApp != null && ied != null && feesDetailCol != null && planCopyCol != null)
			{
				// first, set the app type
				iApp.ApplicationType = ied.ApplicationType;

				// copy the estimated fees to application fees
				ied.CopyEstimatedValuationDetails(iApp);

				// These arguments are positional for BuildingApplet: the application, a new fee
				// detail collection, the source valuation key and the plan copies.
				object[] vals				= new Object[4];
				vals[0]						= iApp;
				vals[1]						= feesDetailCol;
				vals[2]						= ied.EstimatedValuationKey;
				vals[3]						= planCopyCol;
				string sApplet				= "Welririx.CDR.Building.BuildingApplet";
				result						= CallChildApplet(sApplet, null, vals);
			}

			return result;
		}

		/// <summary>
		/// Launches Valuation Detail applet for adding a new record.
		/// Passes the mode by argument.
		/// </summary>
		/// <returns></returns>
		public Result OnEstimatedValuationDetailAdd()
		{
			Result result = Result.Success;
			try
			{			
				IEstimatedValuation ie = (IEstimatedValuation) CompList.GetByID(m_EstimatedValuation);
				if (ie != null)
				{
					string sApplet		= "Welririx.CDR.Building.BldgEstimatedValuationDetailApplet";
					// LoadEstimatedValuationDetail runs when the detail applet closes, so the
					// totals are rebuilt after an add or update.
					EventDelegate ehFin = new EventDelegate(LoadEstimatedValuationDetail);
					object[] vals		= new Object[3];
					// These three values become objKey, objEstKey and objMode in
					// BldgEstimatedValuationDetailApplet.InitView. Key 1 with "Add" means no
					// existing record is loaded.
					vals[0]				= 1;
					vals[1]				= ie.EstimatedValuationKey;
					vals[2]				= "Add";			
					result				= CallChildApplet(sApplet, ehFin, vals);
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// Launches Estimated Valuation Detail applet for updating the selected record.
		/// </summary>
		/// <param name="key"> Value in the Tag of the selected row </param>
		/// <returns></returns>
		public Result OnEstimatedValuationDetailUpdate(object key)
		{
			Result result = Result.Success;
			try
			{
				IEstimatedValuation ie = (IEstimatedValuation) CompList.GetByID(m_EstimatedValuation);
				if (ie != null)
				{
					string sApplet = "Welririx.CDR.Building.BldgEstimatedValuationDetailApplet";
					EventDelegate ehFin = new EventDelegate(LoadEstimatedValuationDetail);
					object[] vals = new Object[3];
					// key must be a boxed int, because the detail applet casts it to int.
					vals[0] = key;
					vals[1] = ie.EstimatedValuationKey;
					vals[2] = "Update";
					result = CallChildApplet(sApplet, ehFin, vals);
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// Handles the dletion of the selected records from the grid.
		/// </summary>
		/// <returns></returns>
		public Result OnEstimatedValuationDetailDelete()
		{
			Result result = Result.Success;
 
			IEstimatedValuation ie = (IEstimatedValuation) CompList.GetByID(m_EstimatedValuation);
 			
			// A missing grid or no deleted keys gives error result 100. Otherwise only the first
			// deleted key is used.
			GridState grid = (GridState)GetControlValueContaining("GDBldgEstimatedValuation0");	
			
			if ((grid == null) || (grid.DeletedKeys.Count == 0))
			{
				return new Result(100, ResultSeverity.Error, "Could not find grid or grids deleted keys in control list");
			}	

			if (ie != null)
			{
				// The detail is deleted only when its key is above 1 and the parent valuation is
				// loaded. The grid and the totals are then refreshed.
				int nSelectedKey = int.Parse(grid.DeletedKeys[0].ToString());
				if ((nSelectedKey > 1) && (ie.IsLoaded == true))
				{
					IEstimatedValuationDetail ied = (IEstimatedValuationDetail) ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuationDetail", null, CurrentUser);
					if (ied != null)
					{					
						ied.EstimatedValuationDetailKey = nSelectedKey;						
						result = ied.DeleteEstimatedValuationDetail();
						if (result.IsSuccess)
							result = result + LoadEstimatedValuationDetail(true);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Reloads the Estimated Valuation Detail table and updates totals in Estimating Valuations.
		/// </summary>
		/// <param name="keys"> true, if the grid needs to be refreshed; false otherwise. </param>
		/// <returns></returns>
		public Result LoadEstimatedValuationDetail(params object[] keys)
		{
			// When keys[0] is true the grid is marked for rebinding, and keys[0] must then be a
			// bool. The totals are zeroed and rebuilt from all details, then saved. Area counts
			// only details whose setup uses square footage, while valuation counts all of them.
			// Example: details of 2750 (1000 sq ft) and 500 (no square footage) give 3250 and
			// 1000.
			Result result = Result.Success;

			if(keys.Length > 0)
			{
				bool refreshGrid = (bool)keys[0];
				if (refreshGrid == true)
				{
					GridState estimatedValuationgridState = (GridState) GetControlValueContaining("GDBldgEstimatedValuation0");	
					if (estimatedValuationgridState != null)
						estimatedValuationgridState.BoundDataUpdated = true;
				}
			}

			IEstimatedValuation ie = (IEstimatedValuation) CompList.GetByID(m_EstimatedValuation);		
			if (ie != null)
			{
				ie.CalculatedValuation = (decimal) 0.0;
				ie.BuildingArea	= 0;
				// just load it up
				ie.EstimatedValuationDetails.Load();
	
				foreach(IEstimatedValuationDetail ied in ie.EstimatedValuationDetails)
				{
					// sum the calculated valuation
					ie.CalculatedValuation += ied.CalculatedValuation;
					// sum the square footage
					if (ied.ValuationSetup.UseSquareFootage == true)
						ie.BuildingArea += ied.BuildingArea;
				}

				result = ie.UpdateEstimatedValuation(false, 0, null);
			}
	
			return result;
		}
		#endregion
	}
}
