using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System;
using System.Collections;

namespace Welririx.CDR.Building
{
	/// <summary>
	/// Search applet for estimated valuations with a two-step delete. The key is stored in state
	/// and a confirm window opens; OK then leads to DeleteEstimatedValuation.
	/// </summary>
	public class BldgEstimatedValuationSearchApplet : Welririx.Search.SearchApplet
	{
		public BldgEstimatedValuationSearchApplet():base()
		{
		}

		#region Protected Methods
		/// <summary>
		/// Property for storing the popup source in VolatileContext
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				return (VContext.InstanceId + "_SOURCE");
			}
		}

		#endregion
		#region Public Methods
		/// <summary>
		/// Inits the view
		/// </summary>
		/// <returns></returns>
		public override Result InitView()
		{
			SaveStateValue("CurrentPage", "BldgEstimatedValuationSearch.ascx");
			return (base.InitView(false, PagePath + "/BldgEstimatedValuationSearch.ascx"));
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentPage");
			ClearStateValue("DeletedKey"); // int
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			try
			{
				result = base.InitialLoad();
				if (result.IsSuccess)
				{
					// CurrentPage tells whether this load is for the confirm window, and only then
					// is the prompt text set. The cast and CompareTo need CurrentPage to be set.
					string strCurrPage = (string) GetStateValue("CurrentPage");
					if (strCurrPage.CompareTo("BldgEstimatedValuationDeleteConfirm.aspx") == 0)
					{
						int nSelectedKey	= (int) GetStateValue("DeletedKey");
						TextButton btnText = (TextButton) FindControl("tbEstDeleteConfirm");

						if (btnText != null && nSelectedKey > 1)
						{
							btnText.Text = "  Delete selected estimated valuation?";
						}
					}
				}
	
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// On Delete of the Estimated Valuation(Popup)
		/// </summary>
		/// <returns></returns>
		public Result OnDeleteEstimatedValuation()
		{
			Result result = Result.Success;			

			// retrieve the key 
			int nKey = 0;				
			nKey = GetEstimatedValuationKey();
			// A key of 1 or less, including the 0 returned when no single row is selected, opens
			// nothing.
			if (nKey > 1)
			{
				// store item delete key in session
				SaveStateValue("DeletedKey", nKey);

				// set the page we are transitioning to
				SaveStateValue("CurrentPage", "BldgEstimatedValuationDeleteConfirm.aspx");
				result = OpenModalWindow(PagePath + "/BldgEstimatedValuationDeleteConfirm.aspx", 400, 236, "Job Estimation Delete Confirm");
			}			
			return result;
		}

		/// <summary>
		/// Cancel on [Delete] confirmation box
		/// </summary>
		/// <returns></returns>
		public Result OnDeleteConfirmCancel()
		{
			return CloseView(false);
		}

		/// <summary>
		/// On [OK] click on [Delete] confirmation box
		/// </summary>
		/// <returns></returns>
		public Result OnDeleteConfirmOK()
		{
			return CloseModalView("DeleteEstimatedValuation");
		}

		/// <summary>
		/// Business Logic to Delete Estimated Valuation
		/// </summary>
		/// <returns></returns>
		public Result DeleteEstimatedValuation()
		{
			Result result = Result.Success;
			try
			{
				int nSelectedKey	= (int) GetStateValue("DeletedKey");

				if (nSelectedKey > 1)
				{
					result = DoEstimatedValuationDelete(nSelectedKey);	
				}

				// When the stored key is 1 or less no delete runs, but result is still Success, so
				// the message and the new search still happen.
				if (result.IsSuccess)
				{
					OpenMessageBox("Job Estimation deleted successfully");
					result = result + PerformSearch();
				}		
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// Business Logic to delete Estimated Valuation
		/// </summary>
		/// <param name="nSelectedKey"></param>
		/// <returns></returns>
		private Result DoEstimatedValuationDelete(int nSelectedKey)
		{
			Result result = Result.Success;

			IEstimatedValuation ie = (IEstimatedValuation) ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuation", null, CurrentUser);
			if (ie != null)
			{				
					ie.EstimatedValuationKey = nSelectedKey;
					result = ie.DeleteEstimatedValuation(false, nSelectedKey);
				
			}
			return result;
		}

		/// <summary>
		/// Returns the Estimated Valuation Key for the selected estimated valuation
		/// from the collaboration diagram
		/// </summary>
		/// <returns></returns>
		private int GetEstimatedValuationKey()
		{
			// Returns 0 when the grid is not found or the selection is not exactly one row, and
			// shows a message in both cases. The key is read from the cell bound to
			// EstimatedValuation.EstimatedValuationKey, and int.Parse throws on a non-numeric
			// value.
			int nKey = 0;	
			string strTempKey	= "";
			foreach (DictionaryEntry entry in VContext.ControlValues)
			{
				if(entry.Key.ToString().EndsWith("gdEstVal"))
				{
					strTempKey = entry.Key.ToString();
					break;
				}
			}
			
			if (strTempKey != null )
			{
				GridState gsGrid	= GetControlValue(strTempKey) as GridState;
 				
				if (gsGrid != null)
				{
					if (gsGrid.SelectedRows.Count == 1)
					{
					foreach(GridState.GridRow row in gsGrid.SelectedRows)
					{
						// find out which key is being passed
						foreach(GridState.GridCell cell in row.Cells)
						{
							if ( cell.Column.ID != null && cell.Column.Bind.CompareTo("EstimatedValuation.EstimatedValuationKey") == 0)
							{								
								nKey = int.Parse(cell.Value.ToString());								
								// This break leaves only the cell loop; with exactly one selected
								// row that is enough.
								break;
							}							
						}
					}
					}
					else
					{
						OpenMessageBox("Select a record from the grid.");	
					}
				}
				else
				{
					OpenMessageBox("Grid not found.");	
				}
			}

			return nKey;
		}
		#endregion
	}
}
