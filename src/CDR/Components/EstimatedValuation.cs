/*
 * Keeps a job estimate as a header plus detail lines, in two modes chosen by detailOnly. With
 * detailOnly, lines are added, changed or removed in memory only. Without it, the estimate is
 * written through DataStore, and Add and Delete also store or delete its lines. LoadByKey first
 * reads the header, then the stored lines whose estimate key matches it.
 * CopyEstimatedValuationDetails turns the lines into valuations of a building application, and
 * BuildingApplication.EstimateFees later sums those valuations.
 */
namespace Welririx.CDR.Building
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;

	#region Interfaces
	public interface IEstimatedValuation : IComponent
	{
		int EstimatedValuationKey { get; set; }
		string Name { get; set; }
		IApplicationType ApplicationType { get; set; }
		decimal CalculatedValuation { get; set; }
		double BuildingArea { get; set; }
		IEstimatedValuationDetailCollection EstimatedValuationDetails { get; }
		Result AddEstimatedValuation(bool detailOnly, IEstimatedValuationDetail detail);
		Result UpdateEstimatedValuation(bool detailOnly, int detailKey, IEstimatedValuationDetail detail);
		Result DeleteEstimatedValuation(bool detailOnly, int key);
		void CopyEstimatedValuationDetails(IBuildingApplication application);
	}

	public interface IEstimatedValuationDetail : IComponent
	{
		int EstimatedValuationDetailKey { get; set; }
		IEstimatedValuation EstimatedValuation { get; set; }
		IValuationSetup ValuationSetup { get; set; }
		double BuildingArea { get; set; }
		decimal CalculatedValuation { get; set; }
		Result AddEstimatedValuationDetail();
		Result UpdateEstimatedValuationDetail();
		Result DeleteEstimatedValuationDetail();
	}

	public interface IEstimatedValuationDetailCollection : System.Collections.IEnumerable
	{
		/// <summary>
		/// Holds the owning estimate's key, not the estimate itself; Load selects lines by it, so
		/// it must be set before Load.
		/// </summary>
		int EstimatedValuation { get; set; }
		void Add(object item);
		Result Load();
	}
	#endregion

	#region class EstimatedValuation
	/// <summary>
	/// A job estimation: an estimated building valuation made of detail lines. With detailOnly, Add, Update and
	/// Delete change the detail lines in memory; else they store the estimate (Add and Delete with its lines).
	/// </summary>
	public class EstimatedValuation : BusinessComponent, IEstimatedValuation
	{
		public int EstimatedValuationKey { get; set; }
		public string Name { get; set; }
		public IApplicationType ApplicationType { get; set; } = new ApplicationType();
		public decimal DeclaredValuation { get; set; }
		public double BuildingArea { get; set; }
		public decimal CalculatedValuation { get; set; }
		public string Comments { get; set; }
		/// <summary>
		/// Settable here although the interface only needs a getter.
		/// </summary>
		public IEstimatedValuationDetailCollection EstimatedValuationDetails { get; set; } = new EstimatedValuationDetailCollection();

		/// <summary>
		/// Loads the estimate and its detail lines.
		/// </summary>
		public override Result LoadByKey()
		{
			Result result = base.LoadByKey();
			// NoDataFound has Information severity, so IsSuccess is still true for it; the second
			// check keeps a missing estimate from loading lines.
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				EstimatedValuationDetails.EstimatedValuation = EstimatedValuationKey;
				// The header's load result is replaced by the lines' result.
				result = EstimatedValuationDetails.Load();
			}
			return result;
		}

		public Result AddEstimatedValuation(bool detailOnly, IEstimatedValuationDetail detail)
		{
			Result result = Result.Success;
			if (detailOnly)
			{
				// Nothing is stored and no key is given; the line is only inserted when the
				// estimate is later added with detailOnly false.
				EstimatedValuationDetails.Add(detail);
				return result;
			}
			// Insert gives this estimate a new key in EstimatedValuationKey, which the lines below
			// pick up.
			result = DataStore.Insert(this);
			foreach (IEstimatedValuationDetail line in EstimatedValuationDetails)
			{
				// After the first failing line, the remaining lines are skipped, but the header
				// stays inserted.
				if (result.IsSuccess)
				{
					// Each line points at the estimate through this sub-component's key, which is
					// what the collection's Load filters on.
					line.EstimatedValuation.EstimatedValuationKey = EstimatedValuationKey;
					result = line.AddEstimatedValuationDetail();
				}
			}
			// Keeps the collection's key in step with the new estimate, so a later Load finds
			// these lines.
			EstimatedValuationDetails.EstimatedValuation = EstimatedValuationKey;
			return result;
		}

		public Result UpdateEstimatedValuation(bool detailOnly, int detailKey, IEstimatedValuationDetail detail)
		{
			Result result = Result.Success;
			if (!detailOnly)
			{
				// Only the header is written; the detail lines are not updated on this path.
				return DataStore.Update(this);
			}
			foreach (IEstimatedValuationDetail line in EstimatedValuationDetails)
			{
				// Every line with a matching key is overwritten, and the last copy's result is
				// returned. If no key matches, nothing changes and Success is returned.
				if (line.EstimatedValuationDetailKey == detailKey)
				{
					result = line.CopyFrom(detail);
				}
			}
			return result;
		}

		public Result DeleteEstimatedValuation(bool detailOnly, int key)
		{
			Result result = Result.Success;
			// The cast is needed for ToArray and Remove, which the interface lacks; any other
			// implementation would throw InvalidCastException here.
			EstimatedValuationDetailCollection lines = (EstimatedValuationDetailCollection) EstimatedValuationDetails;
			if (detailOnly)
			{
				// The loop runs over a snapshot, because removing from the list while enumerating
				// it would throw.
				foreach (IEstimatedValuationDetail line in lines.ToArray())
				{
					if (line.EstimatedValuationDetailKey == key)
					{
						lines.Remove(line);
					}
				}
				return result;
			}
			// In-memory lines are ignored here; the stored lines of the given key are reloaded and
			// deleted.
			lines = new EstimatedValuationDetailCollection();
			lines.EstimatedValuation = key;
			result = lines.Load();
			foreach (IEstimatedValuationDetail line in lines)
			{
				// Here += keeps the worse result. A NoDataFound line (Information severity) still
				// lets the header be deleted; an Error stops it.
				result += line.DeleteEstimatedValuationDetail();
			}
			if (result.IsSuccess)
			{
				// The header to delete is chosen by the parameter, whatever key this object held
				// before.
				EstimatedValuationKey = key;
				result = DataStore.Delete(this);
			}
			return result;
		}

		/// <summary>
		/// Copies each detail line into the application's valuations.
		/// </summary>
		public void CopyEstimatedValuationDetails(IBuildingApplication application)
		{
			// Example: lines of 100000 and 50000 become two valuations. EstimateFees sums them to
			// 150000, so a fee item with amount 50 and rate 0.002 gives 50 + 0.002 × 150000 = 350.
			foreach (IEstimatedValuationDetail line in EstimatedValuationDetails)
			{
				// New valuations are appended to the existing ones, so calling this twice counts
				// each line twice in the fees.
				IValuation valuation = new Valuation();
				valuation.ValuationSetup = line.ValuationSetup;
				valuation.BuildingArea = line.BuildingArea;
				valuation.CalculatedValuation = line.CalculatedValuation;
				// ValuationSetup must not be null here. The calculated valuation above is copied
				// as it is, not recomputed.
				valuation.Multiplier = line.ValuationSetup.Multiplier;
				application.Valuations.Add(valuation);
			}
		}
	}
	#endregion

	#region class EstimatedValuationDetail
	/// <summary>
	/// A line of a job estimation: a valuation setup times an area. Add, Update and Delete store it at once.
	/// </summary>
	public class EstimatedValuationDetail : BusinessComponent, IEstimatedValuationDetail
	{
		public int EstimatedValuationDetailKey { get; set; }
		/// <summary>
		/// The default instance keeps EstimatedValuation non-null when AddEstimatedValuation sets
		/// its key.
		/// </summary>
		public IEstimatedValuation EstimatedValuation { get; set; } = new EstimatedValuation();
		public IValuationSetup ValuationSetup { get; set; } = new ValuationSetup();
		public string Description { get; set; }
		public double BuildingArea { get; set; }
		public decimal CalculatedValuation { get; set; }
		public string Comments { get; set; }

		public Result AddEstimatedValuationDetail()
		{
			return DataStore.Insert(this);
		}

		public Result UpdateEstimatedValuationDetail()
		{
			return DataStore.Update(this);
		}

		public Result DeleteEstimatedValuationDetail()
		{
			return DataStore.Delete(this);
		}
	}
	#endregion

	/// <summary>
	/// The detail lines of one estimate (EstimatedValuation is the estimate's key).
	/// </summary>
	public class EstimatedValuationDetailCollection : ComponentCollection, IEstimatedValuationDetailCollection
	{
		public EstimatedValuationDetailCollection() : base(typeof(EstimatedValuationDetail))
		{
		}

		public int EstimatedValuation { get; set; }

		public Result Load()
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			// Selects the lines whose estimate sub-component has a key equal to this collection's
			// EstimatedValuation. No order criteria are given.
			wheres.Add(new IDOperativeByCommonID("CDR.Building", "EstimatedValuationDetail.EstimatedValuation.EstimatedValuationKey", ComparisonOperator.Equal, EstimatedValuation));
			return Load(wheres, null);
		}
	}
}
