namespace Welririx.CDR.Building
{
	using System;
	using System.Collections;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;

	#region Interfaces
	public interface IApplicationType : IComponent
	{
		int ApplicationTypeKey { get; set; }
		string ApplicationType { get; set; }
		bool UseEstimation { get; set; }
	}

	public interface IBuildingApplication : IComponent
	{
		IApplicationType ApplicationType { get; set; }
		ValuationCollection Valuations { get; }
		Application Application { get; }
		Result EstimateFees(IEstimatedValuation estimate, bool estimateOnly);
	}

	public interface IValuation : IComponent
	{
		IValuationSetup ValuationSetup { get; set; }
		double BuildingArea { get; set; }
		decimal CalculatedValuation { get; set; }
		decimal Multiplier { get; set; }
	}

	public interface IFee
	{
		decimal TotalAmount { get; }
	}

	public interface IApplicationDetailCollection
	{
	}

	public interface IPlanCopyCollection
	{
	}
	#endregion

	#region class ApplicationType
	/// <summary>
	/// An application type (reference data); UseEstimation says whether job estimation may use it.
	/// </summary>
	public class ApplicationType : BusinessComponent, IApplicationType
	{
		public int ApplicationTypeKey { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// Explicit so that the interface's ApplicationType and Name are one value.
		/// </summary>
		string IApplicationType.ApplicationType
		{
			get { return Name; }
			set { Name = value; }
		}

		public bool UseEstimation { get; set; }

		/// <summary>
		/// Loads the application type of the same name.
		/// </summary>
		public override Result LoadByID()
		{
			// Name is the natural id here and is compared ignoring case. The key is not used, so
			// names that differ only in case find the same type.
			return LoadFirst(delegate(object stored)
			{
				return string.Equals(((ApplicationType) stored).Name, Name, StringComparison.OrdinalIgnoreCase);
			});
		}
	}
	#endregion

	#region class BuildingApplication
	/// <summary>
	/// A building application, as far as job estimation starts one: its type, valuations and estimated fees.
	/// </summary>
	public class BuildingApplication : BusinessComponent, IBuildingApplication
	{
		public IApplicationType ApplicationType { get; set; } = new ApplicationType();
		public ValuationCollection Valuations { get; } = new ValuationCollection();
		public Application Application { get; } = new Application();

		/// <summary>
		/// The fees of the estimate's application type (its fee items): amount + rate x the valuations' total.
		/// NoDataFound when the type has no fee items.
		/// </summary>
		public Result EstimateFees(IEstimatedValuation estimate, bool estimateOnly)
		{
			Result result = Result.Success;
			// An estimate that is not yet loaded is loaded by its key, and any failure there is
			// combined into result.
			if (!estimate.IsLoaded)
			{
				result = estimate.LoadByKey();
			}
			// Fees are cleared first, so on NoDataFound the application is left with no fees
			// rather than older ones.
			Application.Fees.Clear();
			ComponentCollection items = new ComponentCollection(typeof(FeeItem));
			DBOperativeCollection wheres = new DBOperativeCollection();
			// Fee items follow the estimate's application type, not this application's
			// ApplicationType.
			wheres.Add(new IDOperativeByCommonID("CDR.Building", "FeeItem.ApplicationTypeKey", ComparisonOperator.Equal, estimate.ApplicationType.ApplicationTypeKey));
			result += items.Load(wheres, null);
			// After a failed load the count is not checked, so fees are built from whatever loaded
			// and the failure is returned.
			if (result.IsSuccess && items.Count == 0)
			{
				return Result.NoDataFound;
			}
			// The valuations are this application's, not the estimate's lines. With none the total
			// is 0 and each fee is just its Amount.
			decimal valuation = 0.0m;
			foreach (IValuation item in Valuations)
			{
				valuation += item.CalculatedValuation;
			}
			foreach (FeeItem item in items)
			{
				// For example, Amount 100 and Rate 0.002 with valuations 150000 and 50000 give 100
				// + 0.002 x 200000 = 500.
				Application.Fees.Add(new Fee(item.Description, item.Amount + item.Rate * valuation));
			}
			return result;
		}
	}
	#endregion

	/// <summary>
	/// The application part of a building application: its fees.
	/// </summary>
	public class Application
	{
		public ArrayList Fees { get; } = new ArrayList();
	}

	public class Fee : IFee
	{
		public Fee(string description, decimal totalAmount)
		{
			Description = description;
			TotalAmount = totalAmount;
		}

		public string Description { get; private set; }
		public decimal TotalAmount { get; private set; }
	}

	/// <summary>
	/// A fee of an application type (reference data): an amount and a rate on the valuation.
	/// </summary>
	public class FeeItem : BusinessComponent
	{
		public int FeeItemKey { get; set; }
		public int ApplicationTypeKey { get; set; }
		public string Description { get; set; }
		public decimal Amount { get; set; }
		public decimal Rate { get; set; }
	}

	/// <summary>
	/// A valuation of a building application: a valuation setup times an area.
	/// </summary>
	public class Valuation : BusinessComponent, IValuation
	{
		public IValuationSetup ValuationSetup { get; set; } = new ValuationSetup();
		public double BuildingArea { get; set; }
		public decimal CalculatedValuation { get; set; }
		public decimal Multiplier { get; set; }
	}

	public class ValuationCollection : ComponentCollection
	{
		public ValuationCollection() : base(typeof(Valuation))
		{
		}
	}

	public class ApplicationDetailCollection : IApplicationDetailCollection
	{
	}

	public class PlanCopyCollection : IPlanCopyCollection
	{
	}
}
