/*
 * Runs a job estimation screen. The estimation, one working detail row and a building application
 * are kept in CompList under fixed IDs. The add and update handlers stage a row in the working
 * detail and open a modal detail page. OnEstimatedValuationDetailSave then commits that row,
 * either to storage when the estimation IsLoaded or to the estimation's in-memory detail
 * collection, and LoadEstimatedValuationDetail recomputes the totals. EstimatedValuationSave
 * persists the estimation and switches to the after-save page, and InitialLoad on that page fills
 * the title and the estimated fees. The "CurrentAction" and "CurrentPage" state values carry the
 * pending action and the shown page from one request to the next.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.Business;
using Welririx.Core.Messages;

namespace Welririx.CDR.Building
{
	/// <summary>
	/// Visual applet behind the job estimation pages; its public handlers are the methods the pages
	/// and popups call back into.
	/// </summary>
	public class BldgEstimatedValuationApplet : Welririx.UI.Web.VisualApplet
	{

		// ------------------------------------------------
		// Constructors
		// ------------------------------------------------
		public BldgEstimatedValuationApplet()
		{
		}

		#region private applet variables

		/// <summary>
		/// IDs under which the components are stored in CompList; every handler looks its
		/// components up by these three keys.
		/// </summary>
		private const string m_EstimatedValuation = "EstimatedValuation";
		private const string m_EstimatedValuationDetail = "EstimatedValuationDetail";
		private const string m_Bldg = "BuildingApplication";	

		#endregion
		// ------------------------------------------------
		// Protected section
		// ------------------------------------------------


		/// <summary>
		///  Returns the physical path name of the overview screen for this applet.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return (PagePath + "/BldgEstimatedValuation.aspx");
			}		
		}

		
		/// <summary>
		///  Clean up state objects used by this applet.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// clean up default state objects
			base.CleanUpStateSettings();  
			  
			// clean up any state objects used in this applet:
			ClearStateValue("CurrentAction");
			// InitialLoad branches on "CurrentPage", so clearing it here stops a stale after-save
			// value from rerunning the title and fee display.
			ClearStateValue("CurrentPage");
		}


		/// <summary>
		///   Sets the applet's default values
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			// The components are only created when the base defaults succeed; otherwise the base
			// result is returned untouched.
			result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				//create the components	
				if (CompList != null)
				{
					// Clearing first makes each default run start from new components instead of
					// reusing those of an earlier estimate.
					CompList.Clear();
				}
				
				if (CompList.GetByID(m_EstimatedValuation) == null)
				{
					// Components are created by type name for the current user; if creation
					// returns null nothing is added, and later handlers skip their work when the
					// lookup gives null.
					IEstimatedValuation estval = (IEstimatedValuation)ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuation",null,CurrentUser);
					if (estval != null)
					{
						CompList.Add(estval,m_EstimatedValuation);
					}
				}

				if (CompList.GetByID(m_EstimatedValuationDetail) == null)
				{
					IEstimatedValuationDetail estvaldet = (IEstimatedValuationDetail)ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuationDetail",null,CurrentUser);
					if (estvaldet != null)
					{
						CompList.Add(estvaldet,m_EstimatedValuationDetail);
					}
				}


				if (CompList.GetByID(m_Bldg) == null)
				{
					IBuildingApplication bldg = (IBuildingApplication)ServerApplication.NewComponent("Welririx.CDR.Building.BuildingApplication",null, CurrentUser);
					if (bldg != null)
					{
						// AutoLoad is turned off here; EstimateAndDisplayFees fills this
						// component's Valuations in code.
						bldg.AutoLoad = false;
						CompList.Add(bldg,m_Bldg);
					}
				}
			}
			return result;
		}        
		

		public override Result InitView()
		{
			Result result = Result.Success;
			
			//load the page from the path
			result = SetViewPage(PageUrl);
			// Recorded so InitialLoad can tell the entry page from the after-save page.
			SaveStateValue("CurrentPage", "BldgEstimatedValuation.aspx");
			return result;
		}


		/// <summary>
		/// Overload that fills this applet's estimation from another one. Each source detail is
		/// copied into a freshly created detail component, so the two estimations do not share
		/// detail objects.
		/// </summary>
		public Result InitView(IEstimatedValuation copyEst)
		{
			Result result = Result.Success;

			IEstimatedValuation newEst = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			if (newEst != null)
			{
				newEst.CopyFrom(copyEst);
				IEstimatedValuationDetail estDet;
				foreach (IEstimatedValuationDetail detail in copyEst.EstimatedValuationDetails)
				{
					estDet = (IEstimatedValuationDetail)NewComponent("Welririx.CDR.Building.EstimatedValuationDetail");
					if (estDet != null)
					{
						estDet.CopyFrom(detail);
						newEst.EstimatedValuationDetails.Add(estDet);
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Only acts when the last recorded page is the after-save page. It writes a success title
		/// into the ttTitle template, with the message in label 0 and the estimation name in label
		/// 1, and then shows the estimated fees.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

			if (result.IsSuccess)
			{
				// after we save - set the title, calculate the inspection fees and 
				// display amount on the top
				object stateCurrentPage = GetStateValue("CurrentPage");
				if (stateCurrentPage != null && stateCurrentPage is System.String)
				{
					string curPage = (string)stateCurrentPage;
					
					if (curPage.CompareTo("BldgEstimatedValuationAfterSave.aspx") == 0)
					{
						IEstimatedValuation estVal = (IEstimatedValuation) CompList.GetByID(m_EstimatedValuation);
						if (estVal != null)
						{
							Label typeLabel = null, nameLabel = null;

							TextTemplate tt = (TextTemplate)FindControl("ttTitle");
							if (tt != null)
							{
								nameLabel = tt.Labels[0];
								typeLabel = tt.Labels[1];
							}

							if (typeLabel != null && nameLabel != null)
							{
								nameLabel.Text = "Successfully added job estimation #" + estVal.EstimatedValuationKey + " for ";
								typeLabel.Text = estVal.Name;
							}
							else
							{
								OpenMessageBox("Unable to find label control.");
							}
						}
						else
						{
							OpenMessageBox("Unable to load Job Estimation component.");
						}

						// Runs even when the label or component messages above were shown, and its
						// result replaces the one from the base load.
						result = EstimateAndDisplayFees();
					}
				}
			}
			
			return result;
		}


		/// <summary>
		/// Empties the shared working detail and records "Add", so OnEstimatedValuationDetailSave
		/// will insert rather than update when the modal page posts back.
		/// </summary>
		public Result OnEstimatedValuationDetailAdd()
		{
			Result result = Result.Success;

			try
			{
				IEstimatedValuationDetail estDet = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
		
				if (estDet != null)
				{
					//clear the valuation detail in memory
					estDet.Clear();

					SaveStateValue("CurrentAction", "Add");
					SaveStateValue("CurrentPage", "BldgEstimatedValuationDetail.aspx");
					result = OpenModalWindow(PagePath + "/BldgEstimatedValuationDetail.aspx", 600, 536, "Job Estimation Detail");
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}


		/// <summary>
		/// The key must be a boxed int. For a persisted estimation, the row is reloaded from
		/// storage by its key. Otherwise the in-memory detail with the matching key, as numbered by
		/// MakeKey, is copied into the working detail. If no row matches, the working detail keeps
		/// its previous contents and the window still opens.
		/// </summary>
		public Result OnEstimatedValuationDetailUpdate(Object key)
		{
			Result result = Result.Success;

			try
			{
				IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
				IEstimatedValuationDetail estDet = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);

				if (estDet != null && estVal != null)
				{
					if (estVal.IsLoaded)
					{
						estDet.EstimatedValuationDetailKey = (int)key;
						result = estDet.LoadByKey();
					}
					else
					{
						foreach (IEstimatedValuationDetail detail in estVal.EstimatedValuationDetails)
						{
							if (detail != null && detail.EstimatedValuationDetailKey == (int)key)
							{
								result = estDet.CopyFrom(detail);
								break;
							}
						}
					}
					
					if (result.IsSuccess)
					{
						SaveStateValue("CurrentAction", "Update");
						SaveStateValue("CurrentPage", "BldgEstimatedValuationDetail.aspx");
						result = OpenModalWindow(PagePath + "/BldgEstimatedValuationDetail.aspx", 600, 536, "Job Estimation Detail");
					}
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}


		/// <summary>
		/// Commits the working detail after page validation. Any action other than "Add", including
		/// a missing state value, is treated as an update.
		/// </summary>
		public Result OnEstimatedValuationDetailSave()
		{
			Result result = Result.Success;

			IEstimatedValuationDetail estDet = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);

			if (estDet != null && estVal != null && ValidatePageControls())
			{
				string currentAction = (string)GetStateValue("CurrentAction");

				if (estVal.IsLoaded)
				{
					if (currentAction == "Add")
					{
						result = estDet.AddEstimatedValuationDetail();
					}
					else
					{
						result = estDet.UpdateEstimatedValuationDetail();
					}
				}
				else
				{
					// For an unsaved estimation a copy is handed over rather than the working
					// detail itself. OnEstimatedValuationDetailAdd later clears the working
					// detail, which would otherwise erase a row already in the collection.
					IEstimatedValuationDetail newVal = (IEstimatedValuationDetail)ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuationDetail",null,CurrentUser);
					if (newVal != null)
					{
						result = newVal.CopyFrom(estDet);
						if (result.IsSuccess)
						{
							if (currentAction == "Add")
							{
								result = estVal.AddEstimatedValuation(true, newVal);
							}
							else
							{
								// The update is matched by the working detail's key, which MakeKey
								// assigned to the in-memory row.
								result = estVal.UpdateEstimatedValuation(true, estDet.EstimatedValuationDetailKey, newVal);
							}
						}
					}
				}

				if (result.IsSuccess)
				{
					// The callback name and its argument match LoadEstimatedValuationDetail(bool),
					// so the totals and the grid refresh after the modal closes.
					result = this.CloseModalView("LoadEstimatedValuationDetail", new object[] {true});
				}
			}
			return result;
		}


		/// <summary>
		/// Deletes only the first key in the grid's DeletedKeys. A missing grid or an empty key
		/// list returns error 100 before the estimation is even checked.
		/// </summary>
		public Result OnEstimatedValuationDetailDelete()
		{
			Result result = Result.Success;
			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			GridState grid = (GridState)GetControlValueContaining("GDBldgEstimatedValuation0");

			if (grid == null || grid.DeletedKeys.Count == 0)
			{
				return new Result(100, ResultSeverity.Error, "Could not find grid or grids deleted keys in control list");
			}

			if (estVal != null)
			{
				// The key is parsed from its string form, and a non-numeric value makes int.Parse
				// throw. Keys must be above 1. MakeKey numbers in-memory rows from 2, so for three
				// rows the keys are 2, 3 and 4 and all of them pass.
				int storKey = int.Parse(grid.DeletedKeys[0].ToString());
				if (storKey > 1)
				{
					if (estVal.IsLoaded)
					{ 
						IEstimatedValuationDetail estvaldet = (IEstimatedValuationDetail)ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuationDetail",null,CurrentUser);
						if (estvaldet != null)
						{
							estvaldet.EstimatedValuationDetailKey = storKey;
							result = estvaldet.DeleteEstimatedValuationDetail();
						}
					}
					else
					{
						// An unsaved estimation drops the row from its in-memory collection
						// instead of deleting it from storage.
						result = estVal.DeleteEstimatedValuation(true,storKey);
					}
					
					if (result.IsSuccess)
					{
						// The totals recomputed after the delete are combined with the delete
						// result.
						result += LoadEstimatedValuationDetail(true);
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Optionally flags the grid to rebind, then rebuilds the estimation's totals from its
		/// details. CalculatedValuation sums every detail, while BuildingArea only sums details
		/// whose setup uses square footage. For example, a square-footage row (1000, area 2000) and
		/// another row (500, area 300) give a valuation of 1500 and an area of 2000.
		/// </summary>
		public Result LoadEstimatedValuationDetail(bool bBoundDataUpdated)
		{
			Result result = Result.Success;
			GridState grid;

			if (bBoundDataUpdated)
			{
				grid = (GridState) GetControlValueContaining("GDBldgEstimatedValuation0");
				if (grid != null)
				{
					grid.BoundDataUpdated = true;
				}
			}

			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			if (estVal != null)
			{
				estVal.CalculatedValuation = 0.0m;
				estVal.BuildingArea = 0.0;
				foreach (IEstimatedValuationDetail detail in estVal.EstimatedValuationDetails)
				{
					estVal.CalculatedValuation += detail.CalculatedValuation;
					if (detail.ValuationSetup.UseSquareFootage)
					{
						estVal.BuildingArea += detail.BuildingArea;
					}
				}

				// Unsaved rows have no stored keys, so they are renumbered after each change, and
				// a row's key follows its position.
				if (!estVal.IsLoaded)
				{
					MakeKey();
				}
			}

			return result;
		}

		
		/// <summary>
		/// The counter starts at 1 and is incremented before each assignment, so the first detail
		/// gets 2, the next 3 and so on. This matches the key &gt; 1 checks in the update and
		/// delete paths.
		/// </summary>
		private void MakeKey()
		{
			int key = 1;
			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			if (estVal != null)
			{
				foreach (IEstimatedValuationDetail detail in estVal.EstimatedValuationDetails)
				{
					key++;
					detail.EstimatedValuationDetailKey = key;
				}
			}
		}

		
		/// <summary>
		/// Sets every detail's key back to 0.
		/// </summary>
		private void ClearKey()
		{
			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			if (estVal != null)
			{
				foreach (IEstimatedValuationDetail detail in estVal.EstimatedValuationDetails)
				{
					detail.EstimatedValuationDetailKey = 0;
				}
			}		
		}


 		public Result OnValuationSetupPopup()
		{
			Result result = Result.Success;

			// The popup's selection arrives in ValuationSetupPopupClosed.
			result = CallChildApplet("Welririx.CDR.Building.BldgValuationSetupPopupApplet", new EventDelegate(ValuationSetupPopupClosed), true);
			
			return result;
			
		}


		/// <summary>
		/// Expects a GridState as the first argument. For each selected row, the cell bound to
		/// ValuationSetup.ValuationSetupKey is parsed and, if above 1, loaded into the working
		/// detail's setup. With several rows selected the last one wins. Success is returned
		/// whatever the load gives.
		/// </summary>
		public Result ValuationSetupPopupClosed(params Object[] val)
		{
			if (val != null && val.Length > 0 && val[0] is GridState)
			{			
				GridState grid = (val[0] as GridState);
				IEstimatedValuationDetail estDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
				if (estDetail != null)
				{
					if (grid.SelectedRows.Count > 0)
					{
						foreach (GridState.GridRow row in grid.SelectedRows)
						{
							foreach (GridState.GridCell cell in row.Cells)
							{
								if (cell.Column.ID != null)
								{
									if (cell.Column.Bind.CompareTo("ValuationSetup.ValuationSetupKey") == 0)
									{
										int key = int.Parse(cell.Value.ToString());
										if (key > 1)
										{
											estDetail.ValuationSetup.ValuationSetupKey = key;
											estDetail.ValuationSetup.LoadByKey();
										}
									}
								}
							}
						}
					}
				}
			}
			
			return Result.Success;
		}
		

		/// <summary>
		/// The validity check also loads the matching setup into the working detail, and
		/// OnAreaChange must run after it to read that setup. An invalid code combination zeroes
		/// the valuation instead.
		/// </summary>
		public Result OnValuationSetupChange()
		{
			Result result = Result.Success;

			bool validValSetup = IsValuationSetupInfoValid();
			if (!validValSetup)
			{
				IEstimatedValuationDetail estDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
				if (estDetail != null)
				{
					estDetail.CalculatedValuation = 0.0m;
				}
			}
			else
			{
				OnAreaChange();
			}
		
			
			return result;
			
		}

    
		public Result OnAreaChange()
		{
			Result result = Result.Success;
			
			IEstimatedValuationDetail estDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
			if (estDetail != null)
			{
				if (estDetail.ValuationSetup.UseSquareFootage)
				{

					// Valuation = multiplier × area × modifier. The double area is cast to
					// decimal, so a setup multiplier of 150, an area of 2000 and a modifier of 1.1
					// give 330000.
					estDetail.CalculatedValuation = 
						estDetail.ValuationSetup.Multiplier 
						* (decimal)estDetail.BuildingArea 
						* estDetail.ValuationSetup.ValuationModifier.ValuationModifier;
				
				}
				else
				{
					estDetail.CalculatedValuation = 0.0m;
				}
			}
			else 
			{
				estDetail.CalculatedValuation = 0.0m;
			}
			
			return result;
		}


		/// <summary>
		/// Reads the use group, construction type and modifier codes from the detail page and looks
		/// up a setup by that combination. The result is valid only when the lookup succeeds with
		/// data and the working detail exists. As a side effect, the found setup is loaded into the
		/// working detail. The result of that load does not change the returned flag.
		/// </summary>
		private bool IsValuationSetupInfoValid()
		{
			bool valid = false;
			string ug="", ct="", vm="";
						
			ug = Converter.CastToString(base.GetControlValue(GetDecoratedName("EBUseGroup")));
			ct = Converter.CastToString(base.GetControlValue(GetDecoratedName("EBConstructionType")));
			vm = Converter.CastToString(base.GetControlValue(GetDecoratedName("ebModifier")));
			
			IValuationSetup valSet = (IValuationSetup)ServerApplication.NewComponent("Welririx.CDR.ValuationSetup",null,CurrentUser);
			if (valSet != null)
			{
				valSet.UseGroup.Code = ug;
				valSet.ConstructionType.Code = ct;
				valSet.ValuationModifier.Code = vm;
				Result result = valSet.LoadByID();
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					IEstimatedValuationDetail estDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
					if (estDetail != null)
					{
						valid = true;
						estDetail.ValuationSetup.ValuationSetupKey = valSet.ValuationSetupKey;
						result += estDetail.ValuationSetup.LoadByKey();
					}
				}
			}	
			return valid;
		}



		public Result EstimatedValuationSave()
		{
			Result result = Result.Success;

			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);

			if (estVal != null && ValidatePageControls())
			{
				// make sure that the application type can support estimation
				estVal.ApplicationType.LoadByID();
				if (!estVal.ApplicationType.UseEstimation)
				{
					SetValidationMessage("EBApplicationType", "This Application Type is not defined to use in Job Estimation");
					// Returns the still-successful result, so the caller sees no error and the
					// message is shown on the field.
					return result;
				}

				// The false and null arguments save the estimation itself, unlike the true-flag
				// calls that add or update a single detail.
				result = estVal.AddEstimatedValuation(false, null);
				if (result.IsSuccess)
				{
					SetViewPage(PagePath + "/BldgEstimatedValuationAfterSave.aspx");
					// Together with the page switch, this makes the next InitialLoad show the
					// title and the fees.
					SaveStateValue("CurrentPage", "BldgEstimatedValuationAfterSave.aspx");
				}
			}
			
			return result;
		}


		/// <summary>
		/// Drops all components, returns to the home page and starts a fresh instance of this
		/// applet.
		/// </summary>
		public Result NewEstimate()
		{
			Result result = Result.Success;
			
			if (CompList != null)
			{
				CompList.Clear();
			}
			ReturnToHomePage();
			result = CallChildApplet("Welririx.CDR.Building.BldgEstimatedValuationApplet");
		
			return result;
		}


		public Result OnEstimatedValuationViewer()
		{
			Result result = Result.Success;
			
			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			// The key > 1 check limits the viewer, fee and copy actions to an estimation with a
			// key above 1, as it has after EstimatedValuationSave.
			if (estVal != null && estVal.EstimatedValuationKey > 1)
			{
				result = CallChildApplet("Welririx.CDR.Building.BldgEstimatedValuationInfoViewerApplet", null, new object[] {estVal.EstimatedValuationKey});
			}

			return result;
		}


		public Result EstimateFees()
		{
			Result result = Result.Success;
			
			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			if (estVal != null && estVal.EstimatedValuationKey > 1)
			{
				result = CallChildApplet("Welririx.CDR.Building.BldgEstimateFeesApplet", null, new object[] {true, estVal.EstimatedValuationKey});		
			}

			return result;
		}

		public Result NewEstimateSameInfo()
		{
			Result result = Result.Success;

			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			if (estVal != null && estVal.EstimatedValuationKey > 1)
			{
				// The argument array carries the current estimation object, the same type the
				// InitView(IEstimatedValuation) overload takes.
				result = CallChildApplet("Welririx.CDR.Building.BldgEstimatedValuationApplet", null, new object[] {estVal});		
			}

			return result;
		}


		/// <summary>
		/// Builds a new building application from the estimation's application type and details. It
		/// does not reuse the one in CompList, and it is passed to BuildingApplet with an empty
		/// detail collection, the estimation key and plan copies.
		/// </summary>
		public Result StartApplication()
		{
			Result result = Result.Success;

			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);

			IBuildingApplication bldg = ServerApplication.NewComponent<IBuildingApplication>();
			IPlanCopyCollection plans = ServerApplication.NewComponent<IPlanCopyCollection>();

			IApplicationDetailCollection appDets = (IApplicationDetailCollection)NewComponent("Welririx.CDR.Building.ApplicationDetailCollection");
			if (bldg != null && estVal != null && appDets != null && plans != null)
			{
				bldg.ApplicationType = estVal.ApplicationType;
				estVal.CopyEstimatedValuationDetails(bldg);
				result = CallChildApplet("Welririx.CDR.Building.BuildingApplet", null, new object[] {bldg, appDets, estVal.EstimatedValuationKey, plans});
			}

			return result;
		}

		/// <summary>
		/// Loads the saved detail rows by estimation key and turns each into a Valuation on the
		/// CompList building application. It then asks that application to estimate fees. When fees
		/// are found, their TotalAmount values are summed into ebUnpaidFees, so 120.50 and 79.50
		/// show as 200.00.
		/// </summary>
		private Result EstimateAndDisplayFees()
		{
			Result result = Result.Success;

			IBuildingApplication bldg = (IBuildingApplication)CompList.GetByID(m_Bldg);
			IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);


			IEstimatedValuationDetailCollection estValDet = (IEstimatedValuationDetailCollection)ServerApplication.NewComponent("Welririx.CDR.Building.EstimatedValuationDetailCollection", null, CurrentUser);
			if (bldg != null && estVal != null && estValDet != null)
			{
				// move the estimated valuation details into the bldg
				IValuation estimatedVal = (IValuation)ServerApplication.NewComponent("Welririx.CDR.Building.Valuation",null,CurrentUser);

				estValDet.EstimatedValuation = estVal.EstimatedValuationKey;

				result =  estValDet.Load();
				if (result.IsSuccess)
				{
					if (estimatedVal != null)
					{
						foreach (IEstimatedValuationDetail det in estValDet)
						{
							// Each row gets its own Valuation. The one created before the loop
							// only gates the loop through its null check.
							estimatedVal = (IValuation)ServerApplication.NewComponent("Welririx.CDR.Building.Valuation",null,CurrentUser);
							estimatedVal.ValuationSetup = det.ValuationSetup;
							estimatedVal.BuildingArea = det.BuildingArea;
							estimatedVal.CalculatedValuation = det.CalculatedValuation;
							estimatedVal.Multiplier = det.ValuationSetup.Multiplier;
							bldg.Valuations.Add(estimatedVal);
						}
					}
				}

				if (result.IsSuccess)
				{
					result = bldg.EstimateFees(estVal, true);
				}
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					decimal sumFee = 0.0m;
					foreach (IFee fee in bldg.Application.Fees)
					{
						sumFee += fee.TotalAmount;
					}
					EditBox ebUnpaidFees = (EditBox)FindControl("ebUnpaidFees");
					if (ebUnpaidFees != null)
					{
						ebUnpaidFees.Text = sumFee.ToString();
					}
				}
			}

			return result;
		}
	

		public void APTypePopupSearch()
		{
			// The selected application type comes back through APTypePopupClosed.
			CallChildApplet("Welririx.CDR.Building.BldgApplTypePopupApplet", new EventDelegate(APTypePopupClosed), true, true);
		}


		/// <summary>
		/// For each selected row, the key cell (if above 1) sets the estimation's application type
		/// key, and the name cell is written into the control that raised the event. The key is
		/// only set here, not loaded.
		/// </summary>
		public Result APTypePopupClosed(params Object[] val)
		{
			if (val != null && val.Length > 0 && val[0] is GridState)
			{			
				GridState grid = (val[0] as GridState);
				IEstimatedValuation estVal = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);

				if (estVal != null)
				{
					if (grid.SelectedRows.Count > 0)
					{
						foreach (GridState.GridRow row in grid.SelectedRows)
						{
							foreach (GridState.GridCell cell in row.Cells)
							{
								if (cell.Column.ID != null)
								{
									if (cell.Column.Bind.CompareTo("ApplicationType.ApplicationTypeKey") == 0) // value key
									{
										int atKey = int.Parse(cell.Value.ToString());

                    if (atKey > 1 && estVal != null)
                    {
                      estVal.ApplicationType.ApplicationTypeKey = atKey;
                    }
                  }
									else if (cell.Column.Bind.CompareTo("ApplicationType.ApplicationType") == 0) // value name
									{
										SetControlValue(VContext.SourceID, cell.Value.ToString());
									}
								}
							}
						}
					}
				}
			}
			
			return Result.Success;
		}
	}
}
