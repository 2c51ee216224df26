// Stand-in for the Welririx platform (Welririx.Core): the result of an operation, written from the project's callers.
namespace Welririx.Core
{
	using System;

	public enum ResultSeverity
	{
		Success = 0,
		Information = 1,
		Error = 2
	}

	/// <summary>
	/// Outcome of an operation: a code, a severity and a text. NoDataFound is one shared instance.
	/// </summary>
	[Serializable]
	public class Result
	{
		public static readonly Result Success = new Result(0L, ResultSeverity.Success, "");
		public static readonly Result NoDataFound = new Result(1L, ResultSeverity.Information, "No data found.");


		public Result(long code, ResultSeverity severity, string description)
		{
			Code = code;
			Severity = severity;
			Description = description;
		}

		public long Code { get; private set; }
		public ResultSeverity Severity { get; private set; }
		public string Description { get; private set; }

		public bool IsSuccess
		{
			get { return Severity < ResultSeverity.Error; }
		}

		public bool IsNoDataFound
		{
			get { return this == NoDataFound; }
		}

		/// <summary>
		/// The worse of the two results wins.
		/// </summary>
		public static Result operator +(Result left, Result right)
		{
			if (left == null)
			{
				return right;
			}
			if (right == null || right.Severity <= left.Severity)
			{
				return left;
			}
			return right;
		}
	}
}
