// Stand-in for the Welririx platform (Welririx.Core.Data): where criteria, matched against components in memory.
namespace Welririx.Core.Data
{
	using System;
	using System.Collections.Generic;
	using Welririx.Core.Business;

	public enum ComparisonOperator
	{
		BeginsWith,
		Equal,
		IsNull,
		LessThanEqualTo,
		GreaterThan
	}

	public enum Concatinator
	{
		None,
		And
	}

	public abstract class DBOperative
	{
		public object Value { get; set; }

		public abstract bool Matches(object row);
	}

	/// <summary>
	/// Criteria that a row must all meet.
	/// </summary>
	public class DBOperativeCollection : List<DBOperative>
	{
		public bool Matches(object row)
		{
			return TrueForAll(delegate(DBOperative operative) { return operative.Matches(row); });
		}
	}

	/// <summary>
	/// Names a table only: every row of it.
	/// </summary>
	public class IDOperative : DBOperative
	{
		public IDOperative(string application, string table)
		{
		}

		public override bool Matches(object row)
		{
			return true;
		}
	}

	/// <summary>
	/// Compares the value that a common id (Type.Property...) names on a row. Empty text is no criterion;
	/// BeginsWith matches the start of the value, ignoring case.
	/// </summary>
	public class IDOperativeByCommonID : IDOperative
	{
		private ComparisonOperator m_Operator;

		public IDOperativeByCommonID(string application, string commonId, ComparisonOperator comparison, object value) : base(application, null)
		{
			QualifiedCommonID = commonId;
			m_Operator = comparison;
			Value = value;
		}

		public string QualifiedCommonID { get; set; }

		public override bool Matches(object row)
		{
			if (m_Operator != ComparisonOperator.IsNull && Value is string && ((string) Value).Length == 0)
			{
				return true;
			}
			bool found;
			object actual = ComponentModel.Evaluate(row, QualifiedCommonID, out found);
			if (!found)
			{
				return false;
			}
			if (m_Operator == ComparisonOperator.IsNull)
			{
				return actual == null;
			}
			if (actual == null)
			{
				return false;
			}
			if (m_Operator == ComparisonOperator.BeginsWith)
			{
				return actual.ToString().StartsWith(Value.ToString(), StringComparison.OrdinalIgnoreCase);
			}
			int order = ((IComparable) actual).CompareTo(Converter.ChangeType(Value, actual.GetType()));
			switch (m_Operator)
			{
				case ComparisonOperator.LessThanEqualTo:
					return order <= 0;
				case ComparisonOperator.GreaterThan:
					return order > 0;
				default:
					return order == 0;
			}
		}
	}

	/// <summary>
	/// Alternatives: a row meets the nest when it meets one of them; the nest joins the other criteria with its concatinator.
	/// </summary>
	public class IDOpNestCollection : DBOperative
	{
		private readonly DBOperativeCollection m_Operatives;

		public IDOpNestCollection(DBOperativeCollection operatives, Concatinator concatinator, Concatinator inner)
		{
			m_Operatives = operatives;
		}

		public override bool Matches(object row)
		{
			return m_Operatives.Exists(delegate(DBOperative operative) { return operative.Matches(row); });
		}
	}
}
