/*
 * Runs the valuation setup search popup and adjusts its criteria before the base search runs.
 * PerformSearch drops an empty first criterion and requalifies the use group, construction type
 * and modifier codes under ValuationSetup. Unless the effective-only box is unchecked, it also
 * adds date limits measured against today.
 */
namespace Welririx.CDR.Building
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.CDR;
	using Welririx.Search;
	
	public class BldgValuationSetupPopupApplet : SearchApplet
	{
		public BldgValuationSetupPopupApplet() 
		{
			DefaultTitle = "Building and Project Valuation Setup Popup";
		}

		public override Result InitView() 
		{
			// Both overloads show the same user control.
			return base.InitView(true, PagePath + "/BldgValuationSetupPopup.ascx");
		}

		public Result InitView(bool modal) 
		{
			return base.InitView(modal, true, PagePath + "/BldgValuationSetupPopup.ascx");
		}
		
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute) 
		{
			Result res = Result.Success;

			if (wheres == null) 
			{
				wheres = new DBOperativeCollection();
			} 
			else 
			{
				// Only the first criterion is dropped when its value is empty; later empty ones
				// stay and are simply skipped by the loop.
				if (wheres.Count > 0 && wheres[0].Value != null && wheres[0].Value.ToString().Length == 0) 
				{
					wheres.RemoveAt(0);
				} 
				if (wheres.Count > 0) 
				{
					for (int i = 0; i < wheres.Count; i++) 
					{
						if (wheres[i].Value.ToString().Length > 0)
						{
							IDOperativeByCommonID tIDOBC = wheres[i] as IDOperativeByCommonID;
							// Codes that the search form sends unqualified are rewritten to paths
							// under ValuationSetup; for example, ConstructionType.Code becomes
							// ValuationSetup.ConstructionType.Code.
							if (tIDOBC.QualifiedCommonID.CompareTo("ValuationUseGroup.Code") == 0)
							{
								tIDOBC.QualifiedCommonID = "ValuationSetup.UseGroup.Code";
							}

							if (tIDOBC.QualifiedCommonID.CompareTo("ConstructionType.Code") == 0)
							{
								tIDOBC.QualifiedCommonID = "ValuationSetup.ConstructionType.Code";
							}

							if (tIDOBC.QualifiedCommonID.CompareTo("ValuationModifier.Code") == 0)
							{
								tIDOBC.QualifiedCommonID = "ValuationSetup.ValuationModifier.Code";
							}
							
						}
					}
				}
			}

			if (wheres != null) 
			{
				string ckname = GetDecoratedName("ckEffectiveOnly");
				// The date limits also apply when the checkbox name cannot be resolved.
				if (ckname == null || (bool) GetControlValue(ckname)) 
				{
					string appName = "CDR";
					string tableName = "ValuationSetup";
					
					DBOperativeCollection getEffectiveDateCriteria = new DBOperativeCollection();
					// Each group pairs an IsNull test with a comparison to today's date. An
					// EffectiveDate equal to today passes its LessThanEqualTo test, while an
					// ExpireDate equal to today fails its GreaterThan test.
					getEffectiveDateCriteria.Add(new IDOperativeByCommonID(appName, tableName + ".EffectiveDate", ComparisonOperator.IsNull, "null"));
					getEffectiveDateCriteria.Add(new IDOperativeByCommonID(appName, tableName + ".EffectiveDate", ComparisonOperator.LessThanEqualTo, ServerApplication.GetDateToday()));
					wheres.Add(new IDOpNestCollection(getEffectiveDateCriteria, Concatinator.And, Concatinator.None));
					
					DBOperativeCollection getExpiryDateCriteria = new DBOperativeCollection();
					getExpiryDateCriteria.Add(new IDOperativeByCommonID(appName, tableName + ".ExpireDate", ComparisonOperator.IsNull, "null"));
					getExpiryDateCriteria.Add(new IDOperativeByCommonID(appName, tableName + ".ExpireDate", ComparisonOperator.GreaterThan, ServerApplication.GetDateToday()));
					wheres.Add(new IDOpNestCollection(getExpiryDateCriteria, Concatinator.And, Concatinator.None));					
				}

				res = base.PerformSearch(wheres, substitute);
			}
			
			return res;
		}		
	}
}
