/*
 * Runs the modal window for adding or editing one estimated valuation detail line.
 * SetDefaultValues puts a new detail component into CompList under a fixed ID, and every handler
 * later fetches that same component by that ID. InitView saves the mode and parent key in state,
 * loads the existing detail when updating, and then opens the page. Save reads those state values
 * to choose between add and update. The setup popup and the setup or area change handlers fill in
 * the detail's valuation setup and recompute its calculated valuation.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Building
{
	public class BldgEstimatedValuationDetailApplet : ChildVisualApplet
	{
		#region Class Members
		/// <summary>
		/// CompList ID for the detail component; every handler here looks the component up by this
		/// string.
		/// </summary>
		private const string m_EstimatedValuationDetail			= "EstimatedValuationDetail";
		#endregion
	
		#region Public constructors

		public BldgEstimatedValuationDetailApplet():base()
		{
		}
		#endregion

		#region Protected constructors
		protected override String PageUrl
		{
			get
			{
				return PagePath + "/BldgEstimatedValuationDetail.aspx";
			}		
		}
		
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Clears the two state values written by SetDefaultValues and InitView.
			ClearStateValue("CurrentMode");
			ClearStateValue("EstimatedValuationKey");
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{
				SaveStateValue("CurrentMode", "");
				// Only keys above 1 count as existing records anywhere in this class, so 1 acts as
				// the "no record" default.
				SaveStateValue("EstimatedValuationKey", 1);

				result = base.SetDefaultValues();

				// Clearing after the base call drops leftover components, so the ID lookups below
				// find the new detail component.
				if (CompList != null)
					CompList.Clear();

				IEstimatedValuationDetail EstimatedValuationDetail= (IEstimatedValuationDetail) ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuationDetail", null, CurrentUser);
				if (EstimatedValuationDetail != null)
					CompList.Add(EstimatedValuationDetail, m_EstimatedValuationDetail);
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}
		#endregion

		#region Public Methods

		public Result InitView(object objKey, object objEstKey, object objMode)
		{
			Result result = Result.Success;

			try
			{
				SaveStateValue("CurrentMode", objMode);				
				SaveStateValue("EstimatedValuationKey", objEstKey);
				// objKey must box an int, or the cast throws and the error box is shown.
				int nEstDetailKey = (int) objKey;
				string strMode = "";
				strMode = objMode.ToString();

				// Loads only for an existing key and the exact mode "Update". For example, key 1
				// with mode "Add" skips the load and opens the empty component. The window opens
				// only if any load succeeded.
				if (nEstDetailKey > 1 && strMode == "Update")
				{
					IEstimatedValuationDetail ied = (IEstimatedValuationDetail) CompList.GetByID(m_EstimatedValuationDetail);		
					ied.EstimatedValuationDetailKey = nEstDetailKey;
					result = ied.LoadByKey();
				}

				if (result.IsSuccess)
					result = OpenModalWindow(PageUrl, 600, 536, "Job Estimation Detail");
			}
			catch (Exception e) 
			{
				OpenErrorBox(e);
			}

			return result;		
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			try
			{
				result = base.InitialLoad();
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// On OnEstimatedValuationDetailSave()
		/// </summary>
		/// <returns></returns>
		public Result OnEstimatedValuationDetailSave()
		{
			Result result = Result.Success;
			IEstimatedValuationDetail ied = (IEstimatedValuationDetail) CompList.GetByID(m_EstimatedValuationDetail);		

			// When the component is missing or validation fails, nothing is saved and Success is
			// returned.
			if ((ied != null) && (ValidatePageControls()))
			{
				string objMode = (string) GetStateValue("CurrentMode");
				int nEstMasterKey = (int) GetStateValue("EstimatedValuationKey");
				ied.EstimatedValuation.EstimatedValuationKey = nEstMasterKey;

				// Any mode other than "Add", including the empty default, takes the update branch.
				if (objMode == "Add")
				{
					result = ied.AddEstimatedValuationDetail();	
				}
				else // mode.Equals(Edit)
				{
					result = ied.UpdateEstimatedValuationDetail();					
				}

				if (result.IsSuccess)
				{
					// Clearing before closing means the next InitView starts from
					// SetDefaultValues' fresh component.
					CompList.Clear();
					result = CloseModalView(true, true);
				}
			}

			return result;		  
		}

		/// <summary>
		/// Handles the CLOSE button on the page
		/// </summary>
		/// <returns></returns>
		public Result OnCloseEstimatedValuationDetail()
		{
			Result result = Result.Success;	
			// Discards the component and any unsaved edits. The second argument to CloseModalView
			// is false here but true after a save.
			CompList.Clear();
			result = CloseModalView(true, false);
			return result;		
		}

		/// <summary>
		/// Called to launch a popup to select a Valuation Setup record.
		/// </summary>
		/// <returns></returns>
		public Result OnValuationSetupPopup()
		{
			Result result = Result.Success;

			string sApplet = "Welririx.CDR.Building.BldgValuationSetupPopupApplet";
			// The popup's selection comes back later through
			// EstimatedValuationDetailSetupPopupClosed.
			EventDelegate ehFinished = new EventDelegate(EstimatedValuationDetailSetupPopupClosed);
			result = CallChildApplet(sApplet, ehFinished, true);

			return result;
		}

		/// <summary>
		/// Callback event for the valuation setup popup.
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public Result EstimatedValuationDetailSetupPopupClosed(params object[] val)
		{
			// Anything other than a GridState as the first argument is ignored, and Success is
			// always returned.
			if ((val != null) && (val.Length > 0) && (val[0] is GridState))
			{
				GridState grid = (GridState)val[0];

				IEstimatedValuationDetail ied = (IEstimatedValuationDetail) CompList.GetByID(m_EstimatedValuationDetail);		
				if ((ied != null) && (grid.SelectedRows.Count > 0))
				{
					foreach(GridState.GridRow row in grid.SelectedRows)
					{
						// find out which key is being passed
						foreach(GridState.GridCell cell in row.Cells)
						{
							// Each matching cell with a key above 1 reloads the same
							// ValuationSetup, so with several selected rows the last one wins.
							if ( cell.Column.ID != null && cell.Column.Bind.CompareTo("ValuationSetup.ValuationSetupKey") == 0)
							{								
								int nKey = int.Parse(cell.Value.ToString());

								// load the Valuation Setup record
								if (nKey > 1)
								{
									ied.ValuationSetup.ValuationSetupKey = nKey;
									ied.ValuationSetup.LoadByKey();
								}		
							}							
						}
					}
				}
			}

			return Result.Success;
		}

		/// <summary>
		/// Checks if the Valuation Setup has changed, so that a new calculated valuation can be made.
		/// </summary>
		/// <returns></returns>
		public Result OnValuationSetupChange()
		{
			Result result = Result.Success;

			// make sure the info is correct first 
			bool isDataValid = IsValuationSetupInfoValid();
			// Without a matching setup record, the calculated valuation is forced to zero.
			if (isDataValid == false)
			{
				// no go - set calculated valuation to 0.0
				IEstimatedValuationDetail ied = (IEstimatedValuationDetail) CompList.GetByID(m_EstimatedValuationDetail);		
				if (ied != null)
					ied.CalculatedValuation = (decimal)0.0;
			}
			else
			{
				// request a calculation based on the area
				OnAreaChange();
			}

			return result;
		}

		public Result OnAreaChange()
		{
			Result result = Result.Success;

			IEstimatedValuationDetail ied = (IEstimatedValuationDetail) CompList.GetByID(m_EstimatedValuationDetail);		
			if (ied != null)
			{
				// Worked example: multiplier 2.5, area 1000 and modifier 1.1 give 2750. A setup
				// that does not use square footage always yields 0.
				if (ied.ValuationSetup.UseSquareFootage == true)
				{
					ied.CalculatedValuation = ied.ValuationSetup.Multiplier * 
													    (decimal) ied.BuildingArea * 
														ied.ValuationSetup.ValuationModifier.ValuationModifier;
				}
				else
					ied.CalculatedValuation = (decimal)0.0;
			}
			else
				ied.CalculatedValuation = (decimal)0.0;
			
			return result;
		}

		/// <summary>
		/// Builds a temporary setup from the three code controls and looks it up by those codes.
		/// The result is true only when a record is found and the detail component exists.
		/// </summary>
		private bool IsValuationSetupInfoValid()
		{
			bool isDataValid = false;			

			string useGroupCode = "";
			string constructionTypeCode = "";
			string valuationModifierCode = "";

			//// load the key field controls
			useGroupCode = Converter.CastToString(GetControlValue(GetDecoratedName("EBUseGroup")));
			constructionTypeCode = Converter.CastToString(GetControlValue(GetDecoratedName("EBConstructionType")));
			valuationModifierCode = Converter.CastToString(GetControlValue(GetDecoratedName("ebModifier")));

			// To be sure, create a temp valuation setup
			IValuationSetup iv = (IValuationSetup) ServerApplication.NewComponent("Welririx.CDR.ValuationSetup", null, CurrentUser);
			if (iv != null)
			{
				// assign key field values
				iv.UseGroup.Code = useGroupCode;
				iv.ConstructionType.Code = constructionTypeCode;
				iv.ValuationModifier.Code = valuationModifierCode;
				Result result = iv.LoadByID();
				if (result.IsSuccess && (!result.IsNoDataFound))
				{
					IEstimatedValuationDetail ied = (IEstimatedValuationDetail) CompList.GetByID(m_EstimatedValuationDetail);		
					if (ied != null)
					{
						isDataValid = true;
						// Side effect: copies the found setup's key into the detail and reloads
						// its ValuationSetup, so OnAreaChange then uses the new multiplier and
						// modifier.
						ied.ValuationSetup.ValuationSetupKey = iv.ValuationSetupKey;					
						// The combined result does not affect the returned flag; only finding the
						// record does.
						result = result + ied.ValuationSetup.LoadByKey();
					}
				}
			}

			return isDataValid;
		}

		#endregion
	}
}
