/*
 * Lists building valuation setups in a grid and edits one setup at a time in a modal detail page.
 * The component list holds two components: the setup collection, which LoadValuationSetup refills
 * for the grid, and a single setup, which the add and update handlers fill for the detail page.
 * Those handlers record CurrentAction and CurrentPage in state. OnValuationSetupSave reads
 * CurrentAction, so add or update must run before a save. After a save or delete, the collection
 * is reloaded with the grid's bound data flagged as updated.
 */
namespace Welririx.CDR.Building
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.CDR;

	public class BldgValuationSetupApplet : Welririx.UI.Web.VisualApplet
	{
		/// <summary>
		/// Component-list IDs of the grid's collection and of the setup edited on the detail page.
		/// </summary>
		private const string m_ValuationSetups = "ValuationSetups";
		private const string m_ValuationSetup = "ValuationSetup";	

		public BldgValuationSetupApplet() 
		{
		}

		protected override string PageUrl 
		{
			get 
			{
				return PagePath + "/BldgValuationSetup.aspx";
			}
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();			
			ClearStateValue("CurrentAction");
			ClearStateValue("CurrentPage");
		}

		protected override Result SetDefaultValues() 
		{
			Result res = Result.Success;
			res = base.SetDefaultValues();
			if (res.IsSuccess)
			{
				// Components are created only when absent, so existing ones are kept from one call
				// to the next.
				if (CompList.GetByID(m_ValuationSetups) == null) 
				{
					IValuationSetupCollection valSetups = (IValuationSetupCollection) ServerApplication.NewComponent("Welririx.CDR.ValuationSetupCollection", null, base.CurrentUser);
					if (valSetups != null) 
					{
						CompList.Add(valSetups, m_ValuationSetups);
					}
				}

				if (CompList.GetByID(m_ValuationSetup) == null) 
				{
					IValuationSetup valSetup = (IValuationSetup) ServerApplication.NewComponent("Welririx.CDR.ValuationSetup", null, base.CurrentUser);
					if (valSetup != null) 
					{
						CompList.Add(valSetup, m_ValuationSetup);
					}
				}				
			}
			return res;
		}
		
		public override Result InitView() 
		{
			Result res = Result.Success;
			res = SetViewPage(PageUrl);
			SaveStateValue("CurrentPage", "BldgValuationSetup.aspx");
			
			return res;
		}
					
		protected override Result InitialLoad() 
		{
			Result res = Result.Success;
			res += base.InitialLoad();
			if (res.IsSuccess) 
			{			
				// Loads the grid only when the list page is the current page; while the detail
				// page is current, the collection is left as it is.
				object tCur = GetStateValue("CurrentPage");
				if (tCur != null && tCur is string) 
				{
					string pagename = (string) tCur;
					if (pagename.CompareTo("BldgValuationSetup.aspx") == 0) 
					{
						res = LoadValuationSetup(false);
					}
				}
			}
			return res;
		}
		
		public Result OnValuationSetupAdd() 
		{
			Result res = Result.Success;
			try 
			{
				IValuationSetup valSetup = (IValuationSetup) CompList.GetByID(m_ValuationSetup);
				if (valSetup != null) 
				{
					// Emptied so the detail page starts blank; the CurrentAction value tells the
					// save handler to add.
					valSetup.Clear();
					SaveStateValue("CurrentAction", "Add");
					SaveStateValue("CurrentPage", "BldgValuationSetupDetail.aspx");

					res = OpenModalWindow(PagePath + "/BldgValuationSetupDetail.aspx", 400, 410, "Building and Project Valuation Setup");
				}
			} 
			catch (Exception e) 
			{
				OpenErrorBox(e);
			}
			return res;
		}
		
		public Result OnValuationSetupUpdate(object key) 
		{
			Result res = Result.Success;
			try 
			{
				IValuationSetup valSetup = (IValuationSetup) CompList.GetByID(m_ValuationSetup);
				if (valSetup != null) 
				{
					// The key comes from the grid row. The setup is loaded before the modal opens
					// so the detail page shows stored values, and a failed load opens nothing.
					valSetup.ValuationSetupKey = (int) key;
					res = valSetup.LoadByKey();
					if (res.IsSuccess) 
					{
						SaveStateValue("CurrentAction", "Update");
						SaveStateValue("CurrentPage", "BldgValuationSetupDetail.aspx");

						res = OpenModalWindow(PagePath + "/BldgValuationSetupDetail.aspx", 400, 410, "Building and Project Valuation Setup");
					}
				}
			} 
			catch (Exception e) 
			{
				OpenErrorBox(e);
			}
			return res;
			
		}
		
		public Result OnValuationSetupSave() 
		{
			Result res = Result.Success;
			IValuationSetup valSetup = (IValuationSetup) CompList.GetByID(m_ValuationSetup);

			if (ValidatePageControls()) 
			{
				string action = (string) GetStateValue("CurrentAction");
				// A separate instance looks up a stored setup with the same use group,
				// construction type and modifier, so the setup being edited keeps its values.
				IValuationSetup validator = (IValuationSetup) ServerApplication.NewComponent("Welririx.CDR.ValuationSetup", null, base.CurrentUser);
				
				if (validator != null)
				{
					validator.UseGroup = valSetup.UseGroup;
					validator.ConstructionType = valSetup.ConstructionType;
					validator.ValuationModifier = valSetup.ValuationModifier;
					res = validator.LoadByID();
					
					if (action.ToUpper() == "ADD")
					{
						if (res.IsSuccess && res != Result.NoDataFound)
						{
							OpenMessageBox("Building and Project Valuation Setup already exists.");
							return res;
						}
					}
					else if (action.ToUpper() == "UPDATE")
					{
						// On update, a match counts as a duplicate only if it is a different
						// record. Editing key 12 and finding key 12 passes; finding key 15 shows
						// the message.
						if (res.IsSuccess && res != Result.NoDataFound && validator.ValuationSetupKey != valSetup.ValuationSetupKey)
						{
							OpenMessageBox("Building and Project Valuation Setup already exists.");
							return res;
						}
					}
				}
				
				if (res.IsSuccess)
				{
					if (action.ToUpper() == "ADD")
					{
						res = valSetup.AddValuationSetup();
					} 
					else 
					{
						res = valSetup.UpdateValuationSetup();
					}
					
					if (res.IsSuccess) 
					{
						// Closes the modal and names LoadValuationSetup with the argument true, so
						// renaming that method means changing this string too.
						res = CloseModalView("LoadValuationSetup", new object[] { true });
					}
				}
			}
			return res;
		}
						
		public Result OnValuationSetupDelete() 
		{
			Result res = Result.Success;
					     
      		// Only the first deleted key in the grid state is handled. With no grid state or no
      		// deleted keys, an error result with code 100 is returned.
      		GridState state = (GridState) GetControlValueContaining("GDBldgValuationSetup0");
      		if (state == null || state.DeletedKeys.Count == 0) 
      		{
      			return new Result(100L, ResultSeverity.Error, "Could not find grid or grids deleted keys in control list");
      		}
      
      		int key = int.Parse(state.DeletedKeys[0].ToString());
      		// A key of 0 or 1 is ignored and the method returns Success.
      		if (key > 1) 
      		{
      			IValuationSetup delVSetup = (IValuationSetup) ServerApplication.NewComponent("Welririx.CDR.ValuationSetup", null, base.CurrentUser);
		
      			if (delVSetup != null) 
      			{
      				delVSetup.ValuationSetupKey = key;
      				res = delVSetup.LoadByKey();
      				if (res.IsSuccess) 
      				{
		      			res = delVSetup.DeleteValuationSetup();
      				
		      			if (res.IsSuccess) 
		      			{ 
		      				res += LoadValuationSetup(true);
		      			} 
		      			else if (res.Code == 6012L) 
		      			{
		      				res += LoadValuationSetup(true);
		      				
		      				string errMsg = LoadLocalString("CannotDeleteConstraintViolation", new String[]{});
		      				 
		      				res = OpenMessageBox(errMsg, CmdShowMessageBox.MessageBoxType.OK);
		      			}
      				}
      			}
      		}
		
			return res;
		}
		
		public Result LoadValuationSetup(bool bBoundDataUpdated) 
		{
			Result res = Result.Success;
			if (bBoundDataUpdated) 
			{
				// Flags the grid state when called after a save or delete, which is how both of
				// those callers invoke this method.
				Welririx.UI.Web.Controls.GridState grid = (Welririx.UI.Web.Controls.GridState) GetControlValueContaining("GDBldgValuationSetup0");
				if (grid != null) 
				{
					grid.BoundDataUpdated = true;
				}
			}

			IValuationSetupCollection valSetups = (IValuationSetupCollection) CompList.GetByID(m_ValuationSetups);
			if (valSetups != null) 
			{
				valSetups.Clear();
				// The collection is cleared and reloaded with a single ID filter and no sort
				// order.
				DBOperativeCollection wheres = new DBOperativeCollection();
				wheres.Add(new IDOperative("CDR", "APSUVLTN"));
				
				DBOperativeCollection orders = new DBOperativeCollection();
				valSetups.MaxCollectionRecords = 0;
				res = valSetups.Load(wheres, orders);
			}
			return res;
		}
	}
}
