// Stand-in for the Welririx platform (Welririx.Search): a search over one component type, in a page or a popup,
// its view a user control shown by Search.aspx. Written from the project's callers.
namespace Welririx.Search
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Search builds one criterion a criteria box (its Bind a common id) and calls PerformSearch; the base loads
	/// the result grid's row type with those criteria. A popup's Select ends it and hands the grid's state to its caller.
	/// </summary>
	public class SearchApplet : VisualApplet
	{
		private string m_GridBind;
		private Type m_RowType;
		private string m_GridName;
		private readonly OrderedDictionary m_LastCriteria = new OrderedDictionary();

		public string DefaultTitle { get; set; }
		public bool IsPopup { get; private set; }

		protected Result InitView(bool modal, string url)
		{
			return InitView(modal, false, url);
		}

		protected Result InitView(bool modal, bool popup, string url)
		{
			IsPopup = popup;
			if (modal)
			{
				return OpenModalWindow(url, 600, 400, DefaultTitle);
			}
			return SetViewPage(url);
		}

		/// <summary>
		/// The Search button: one criterion a criteria box of the view.
		/// </summary>
		public Result Search()
		{
			m_LastCriteria.Clear();
			foreach (EditBox box in Welririx.UI.Web.Controls.Page.Find<EditBox>(CurrentPage, new ArrayList()))
			{
				if (box.Bind != null)
				{
					m_LastCriteria[box.Bind] = box.Text;
				}
			}
			return PerformSearch();
		}

		/// <summary>
		/// Repeats the last search.
		/// </summary>
		public Result PerformSearch()
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			foreach (DictionaryEntry criterion in m_LastCriteria)
			{
				wheres.Add(new IDOperativeByCommonID("", (string) criterion.Key, ComparisonOperator.BeginsWith, criterion.Value));
			}
			return PerformSearch(wheres, false);
		}

		protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			FindGrid();
			if (m_RowType == null)
			{
				return new Result(106L, ResultSeverity.Error, "The search view has no result grid.");
			}
			ComponentCollection results = new ComponentCollection(m_RowType);
			Result result = results.Load(wheres, null);
			CompList.Add(results, m_GridBind);
			return result;
		}

		/// <summary>
		/// The Select button: ends the popup and hands the result grid's state to its caller.
		/// </summary>
		public Result Select()
		{
			FindGrid();
			return CloseModalView(true, VContext.ControlValues[m_GridName]);
		}

		private void FindGrid()
		{
			ArrayList grids = CurrentPage == null ? new ArrayList() : Welririx.UI.Web.Controls.Page.Find<Grid>(CurrentPage, new ArrayList());
			if (grids.Count > 0)
			{
				Grid grid = (Grid) grids[0];
				m_GridBind = grid.Bind;
				m_GridName = grid.UniqueID;
				m_RowType = ServerApplication.FindType(grid.RowType);
			}
		}
	}

	/// <summary>
	/// The page that shows a search applet's view (a user control).
	/// </summary>
	public class SearchPage : Welririx.UI.Web.Controls.Page
	{
		protected override void AddView()
		{
			System.Web.UI.Control view = LoadControl(Applet.CurrentView);
			view.ID = "view";
			Form.Controls.Add(view);
			SearchApplet search = Applet as SearchApplet;
			HeaderTitle = search == null ? null : search.DefaultTitle;
		}
	}
}
