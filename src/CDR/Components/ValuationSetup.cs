/*
 * Defines valuation setups, each pairing a use group, a construction type and a valuation modifier
 * with a multiplier, along with the code-bearing reference types they point to. Setups are
 * inserted, updated and deleted through DataStore. LoadByID finds a stored setup by matching the
 * three codes, not the key. Deletion first looks for estimate details that reference the setup's
 * key and refuses when any are found. ValuationModifier exposes its Factor through the interface's
 * ValuationModifier property.
 */
namespace Welririx.CDR
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;

	#region Interfaces
	public interface IValuationSetup : IComponent
	{
		int ValuationSetupKey { get; set; }
		ValuationUseGroup UseGroup { get; set; }
		ConstructionType ConstructionType { get; set; }
		IValuationModifier ValuationModifier { get; set; }
		decimal Multiplier { get; set; }
		bool UseSquareFootage { get; set; }
		Result AddValuationSetup();
		Result UpdateValuationSetup();
		Result DeleteValuationSetup();
	}

	public interface IValuationSetupCollection
	{
		int MaxCollectionRecords { get; set; }
		void Clear();
		Result Load(DBOperativeCollection wheres, DBOperativeCollection orders);
	}

	public interface IValuationModifier : IComponent, IComponentCode
	{
		decimal ValuationModifier { get; }
	}
	#endregion

	#region class ValuationSetup
	/// <summary>
	/// A building and project valuation setup: a multiplier for one use group, construction type and valuation modifier.
	/// </summary>
	public class ValuationSetup : BusinessComponent, IValuationSetup
	{
		public int ValuationSetupKey { get; set; }
		/// <summary>
		/// The references start as new instances with no code. SameCode treats two null codes as
		/// equal, so an unset part matches a stored setup whose part is also unset.
		/// </summary>
		public ValuationUseGroup UseGroup { get; set; } = new ValuationUseGroup();
		public ConstructionType ConstructionType { get; set; } = new ConstructionType();
		public IValuationModifier ValuationModifier { get; set; } = new ValuationModifier();
		public decimal Multiplier { get; set; }
		public bool UseSquareFootage { get; set; }
		public DateTime? EffectiveDate { get; set; }
		public DateTime? ExpireDate { get; set; }

		/// <summary>
		/// Loads the setup of the same use group, construction type and valuation modifier codes.
		/// </summary>
		public override Result LoadByID()
		{
			// The match ignores ValuationSetupKey and compares only the three codes. For example,
			// codes "R3", "VB" and "X" match a stored setup holding "r3", "vb" and "x".
			return LoadFirst(delegate(object stored)
			{
				ValuationSetup other = (ValuationSetup) stored;
				return SameCode(other.UseGroup, UseGroup) && SameCode(other.ConstructionType, ConstructionType) && SameCode(other.ValuationModifier, ValuationModifier);
			});
		}

		private static bool SameCode(IComponentCode left, IComponentCode right)
		{
			// The comparison is ordinal and ignores case, so the result does not depend on the
			// current culture.
			return string.Equals(left.Code, right.Code, StringComparison.OrdinalIgnoreCase);
		}

		public Result AddValuationSetup()
		{
			return DataStore.Insert(this);
		}

		public Result UpdateValuationSetup()
		{
			return DataStore.Update(this);
		}

		/// <summary>
		/// Deletes the setup; one that an estimate detail uses answers code 6012.
		/// </summary>
		public Result DeleteValuationSetup()
		{
			Result result = Result.Success;
			ComponentCollection details = new ComponentCollection(typeof(Welririx.CDR.Building.EstimatedValuationDetail));
			DBOperativeCollection wheres = new DBOperativeCollection();
			// Selects only those estimate details whose ValuationSetupKey equals this setup's key.
			wheres.Add(new IDOperativeByCommonID("CDR.Building", "EstimatedValuationDetail.ValuationSetup.ValuationSetupKey", ComparisonOperator.Equal, ValuationSetupKey));
			result = details.Load(wheres, null);
			// A failed lookup is returned unchanged and nothing is deleted. The delete runs only
			// when the lookup succeeds and finds zero details.
			if (result.IsSuccess && details.Count > 0)
			{
				result = new Result(6012L, ResultSeverity.Error, "The valuation setup is used by a job estimation.");
			}
			else if (result.IsSuccess)
			{
				result = DataStore.Delete(this);
			}
			return result;
		}
	}
	#endregion

	public class ValuationSetupCollection : ComponentCollection, IValuationSetupCollection
	{
		public ValuationSetupCollection() : base(typeof(ValuationSetup))
		{
		}
	}

	public class ValuationUseGroup : BusinessComponent, IComponentCode
	{
		public string Code { get; set; }
	}

	public class ConstructionType : BusinessComponent, IComponentCode
	{
		public string Code { get; set; }
	}

	/// <summary>
	/// A valuation modifier: a code and the factor it puts on a valuation (reference data).
	/// </summary>
	public class ValuationModifier : BusinessComponent, IValuationModifier
	{
		public string Code { get; set; }
		public decimal Factor { get; set; }

		/// <summary>
		/// This is implemented explicitly, so the factor is reachable as ValuationModifier only
		/// through an IValuationModifier reference. On the class itself it is Factor.
		/// </summary>
		decimal IValuationModifier.ValuationModifier
		{
			get { return Factor; }
		}
	}
}
