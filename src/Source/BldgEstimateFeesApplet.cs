/*
 * Estimates building fees for a stored estimated-valuation key and shows their total in the page's
 * ebUnpaidFees box. InitView saves the key in state and opens BldgEstimateFees.aspx, either modal
 * or in place. SetDefaultValues then puts a new BuildingApplication into the component list.
 * InitialLoad copies each stored estimate detail into that application's valuations and then asks
 * it to estimate fees. CleanUpStateSettings removes the key, so InitView has to run again before
 * another estimate can load.
 */
namespace Welririx.CDR.Building
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	
	public class BldgEstimateFeesApplet : ChildVisualApplet
	{
		/// <summary>
		/// Component-list ID under which SetDefaultValues stores the building application and
		/// InitialLoad fetches it.
		/// </summary>
		private const string m_Bldg		    = "BuildingApplication";
				
		public BldgEstimateFeesApplet() 
		{
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("EstimatedValuationKey"); 
		}
		
		protected override Result SetDefaultValues() 
		{
			Result res = Result.Success;
			try
			{
				res = base.SetDefaultValues();
				// The list is emptied on each defaults pass, so a new building application with no
				// earlier valuations is added below.
				if (CompList != null)
				{
					CompList.Clear();
				}

				if (CompList.GetByID(m_Bldg) == null) 
				{
					IBuildingApplication bldg = (IBuildingApplication) ServerApplication.NewComponent("Welririx.CDR.Building.BuildingApplication", null, base.CurrentUser);
					if (bldg != null) 
					{
						bldg.AutoLoad = false;
						CompList.Add(bldg, m_Bldg);
					}
				}
				
			} 
			catch (Exception e) 
			{	
				OpenErrorBox(e);
			}
			return res;
		}
		
		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			
			res += base.InitialLoad();

			if (res.IsSuccess) 
			{
				IBuildingApplication bldg = (IBuildingApplication) CompList.GetByID(m_Bldg);
				bldg.AutoLoad = false;
								
				// Reads the key that InitView stored; a key of 0 or 1 leaves the page without an
				// estimate.
				int estimatedValuationKey = (int) GetStateValue("EstimatedValuationKey");
				
				if (bldg != null && estimatedValuationKey > 1)
				{	
					IEstimatedValuation estimatedVal = (IEstimatedValuation) ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuation", null, base.CurrentUser);
					IEstimatedValuationDetailCollection estimatedDetails = (IEstimatedValuationDetailCollection) ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuationDetailCollection", null, base.CurrentUser);
					
					if (estimatedVal != null && estimatedDetails != null)
					{
						estimatedDetails.EstimatedValuation = estimatedValuationKey;
						res += estimatedDetails.Load();

						if (res.IsSuccess)
						{
							IValuation val = (IValuation) ServerApplication.NewComponent("Welririx.CDR.Building.Valuation", null, base.CurrentUser);
							
							if (val != null)
							{
								// Each detail gets its own new Valuation, carrying over the setup,
								// area, calculated value and the setup's multiplier. The instance
								// created before the loop only decides whether the loop runs.
								foreach (IEstimatedValuationDetail spec in estimatedDetails)
								{
									val = (IValuation) ServerApplication.NewComponent("Welririx.CDR.Building.Valuation", null, base.CurrentUser);
									val.ValuationSetup = spec.ValuationSetup;
									val.BuildingArea = spec.BuildingArea;
									val.CalculatedValuation = spec.CalculatedValuation;
									val.Multiplier = spec.ValuationSetup.Multiplier;
									bldg.Valuations.Add(val);
								}							
							}					
						}
				
						estimatedVal.EstimatedValuationKey = estimatedValuationKey;
						// This runs whether or not the detail load succeeded, and its result
						// replaces res, so the page's return value is the estimate's result.
						res = bldg.EstimateFees(estimatedVal, true);					
						if (res.IsSuccess && ! res.IsNoDataFound)
						{
							// Sums the TotalAmount of every fee. For fees of 120.50 and 79.50 the
							// box shows 200.00, because decimal addition keeps two places.
							decimal total = 0.0M;
							foreach (IFee tFee in bldg.Application.Fees)
							{
								total += tFee.TotalAmount;
							}
							
							EditBox tEbox = (EditBox) FindControl("ebUnpaidFees");
							if (tEbox != null)
							{
								tEbox.Text = total.ToString();
							}
						}
					}		
				}
			}
			return res;
		}		

		public Result InitView(bool bModal, object objKey) 
		{
			Result res = Result.Success;
			try 
			{
				// Stored before the page opens because the new page's InitialLoad reads the key
				// from state.
				SaveStateValue("EstimatedValuationKey", objKey);
				if (res.IsSuccess) 
				{
					if (bModal) 
					{
						res = OpenModalWindow(PagePath + "/BldgEstimateFees.aspx", 800, 636, "Fee Estimation");
					} 
					else 
					{
						SetViewPage(PagePath + "/BldgEstimateFees.aspx");
					}
				} 
				else 
				{
					throw new Exception(res.Description);
				}
			} 
			catch (Exception e) 
			{
				this.OpenErrorBox(e);    
			}
			return res;
		}
	}
}
