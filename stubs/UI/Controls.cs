// Stand-in for the Welririx platform (Welririx.UI.Web.Controls): the controls that the project's views declare,
// on ASP.NET's own controls. Plain: no styling, no script beyond submitting the form.
namespace Welririx.UI.Web.Controls
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Welririx.Core.Business;
	using Welririx.Search;
	using HostPage = Welririx.UI.Web.Controls.Page;

	/// <summary>
	/// A text box bound to a component property; required, a method called on change, a popup method beside it.
	/// </summary>
	public class EditBox : TextBox, IBoundControl
	{
		internal bool ConversionFailed;

		public string Bind { get; set; }
		public bool Required { get; set; }
		public string ChangeMethod { get; set; }
		public string PopupMethod { get; set; }
		public string ValidationMessage { get; set; }

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			if (ChangeMethod != null)
			{
				writer.AddAttribute("onchange", "this.form.elements['__CHANGE'].value='" + ChangeMethod + "';this.form.submit();");
			}
			base.AddAttributesToRender(writer);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);
			if (PopupMethod != null)
			{
				HostPage.RenderAction(writer, "...", PopupMethod + "||" + UniqueID);
			}
			if (ValidationMessage != null)
			{
				writer.Write("<span class=\"validation\">" + HttpUtility.HtmlEncode(ValidationMessage) + "</span>");
			}
		}
	}

	public class HTMLComments : EditBox
	{
		public HTMLComments()
		{
			TextMode = TextBoxMode.MultiLine;
		}

		/// <summary>
		/// Without the page's indent, which the textarea would hold before its text.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			int indent = writer.Indent;
			writer.Indent = 0;
			base.Render(writer);
			writer.Indent = indent;
		}
	}

	public class CheckBox : System.Web.UI.WebControls.CheckBox, IBoundControl
	{
		public string Bind { get; set; }
	}

	public class DropDownBox : DropDownList, IBoundControl
	{
		public string Bind { get; set; }
	}

	public class Label : System.Web.UI.WebControls.Label, IBoundControl
	{
		public string Bind { get; set; }
	}

	public class TextButton : Label
	{
	}

	public class GroupBox : Panel
	{
	}

	/// <summary>
	/// Labels whose texts the applet sets.
	/// </summary>
	public class TextTemplate : Control
	{
		public Label[] Labels
		{
			get { return (Label[]) HostPage.Find<Label>(this, new ArrayList()).ToArray(typeof(Label)); }
		}
	}

	/// <summary>
	/// A button that calls the applet method it names.
	/// </summary>
	public class Button : System.Web.UI.WebControls.Button
	{
		public string Method { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
			HostPage.RenderAction(writer, Text, Method);
		}
	}

	/// <summary>
	/// Buttons, "Text=Method;...": each calls the applet method it names; one the applet lacks is left out.
	/// </summary>
	public class NavigationBar : WebControl
	{
		public string Buttons { get; set; } = "";

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div>");
			foreach (string button in Buttons.Split(';'))
			{
				string[] parts = button.Split('=');
				if (parts.Length == 2 && ((HostPage) Page).Applet.HasMethod(parts[1].Trim()))
				{
					HostPage.RenderAction(writer, parts[0].Trim(), parts[1].Trim());
				}
			}
			writer.Write("</div>");
		}
	}

	/// <summary>
	/// The search view's buttons: Search, and for a popup Select.
	/// </summary>
	public class SearchGridLayout : WebControl
	{
		protected override void Render(HtmlTextWriter writer)
		{
			HostPage.RenderAction(writer, "Search", "Search");
			SearchApplet search = ((HostPage) Page).Applet as SearchApplet;
			if (search != null && search.IsPopup)
			{
				HostPage.RenderAction(writer, "Select", "Select");
			}
		}
	}

	/// <summary>
	/// A column of a grid: the common id (Type.Property...) of its value on a row; the key column gives each row's key.
	/// </summary>
	public class GridColumn : Control
	{
		public string Bind { get; set; }
		public string Header { get; set; }
		public bool IsKey { get; set; }
		public bool Hidden { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
		}
	}

	/// <summary>
	/// A grid bound to a collection, with a check box a row; Add, a row's Edit (gets the key) and Delete
	/// (the checked rows' keys) each name an applet method.
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class Grid : WebControl, IBoundControl
	{
		internal IEnumerable Rows;

		public string Bind { get; set; }

		/// <summary>
		/// For a search grid: the full name of the row's component type.
		/// </summary>
		public string RowType { get; set; }
		public string AddMethod { get; set; }
		public string EditMethod { get; set; }
		public string DeleteMethod { get; set; }

		private List<GridColumn> Columns
		{
			get
			{
				List<GridColumn> columns = new List<GridColumn>();
				foreach (Control control in Controls)
				{
					if (control is GridColumn)
					{
						columns.Add((GridColumn) control);
					}
				}
				return columns;
			}
		}

		/// <summary>
		/// The grid's state from the rows it shows and the checked row numbers that were posted.
		/// </summary>
		internal GridState ReadState(string[] checkedRows)
		{
			GridState state = new GridState();
			List<string> selected = new List<string>(checkedRows ?? new string[0]);
			int index = 0;
			foreach (object item in Rows ?? new ArrayList())
			{
				GridState.GridRow row = new GridState.GridRow();
				object key = index;
				foreach (GridColumn column in Columns)
				{
					bool found;
					object value = ComponentModel.Evaluate(item, column.Bind, out found);
					row.Cells.Add(new GridState.GridCell(new GridState.GridColumnInfo(column.ID, column.Bind), value));
					if (column.IsKey)
					{
						key = value;
					}
				}
				if (selected.Contains(index.ToString()))
				{
					state.SelectedRows.Add(row);
					state.DeletedKeys.Add(key);
				}
				index++;
			}
			return state;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			List<GridColumn> columns = Columns;
			writer.Write("<table border=\"1\" id=\"" + ClientID + "\"><tr><th></th>");
			foreach (GridColumn column in columns)
			{
				if (!column.Hidden)
				{
					writer.Write("<th>" + HttpUtility.HtmlEncode(column.Header) + "</th>");
				}
			}
			writer.Write(EditMethod != null ? "<th></th></tr>" : "</tr>");
			int index = 0;
			foreach (object item in Rows ?? new ArrayList())
			{
				writer.Write("<tr><td><input type=\"checkbox\" name=\"" + UniqueID + "$row\" value=\"" + index + "\" /></td>");
				object key = index;
				foreach (GridColumn column in columns)
				{
					bool found;
					object value = ComponentModel.Evaluate(item, column.Bind, out found);
					key = column.IsKey ? value : key;
					if (!column.Hidden)
					{
						writer.Write("<td>" + HttpUtility.HtmlEncode(HostPage.Format(value)) + "</td>");
					}
				}
				if (EditMethod != null)
				{
					writer.Write("<td>");
					HostPage.RenderAction(writer, "Edit", EditMethod + "|" + key);
					writer.Write("</td>");
				}
				writer.Write("</tr>");
				index++;
			}
			writer.Write("</table>");
			if (AddMethod != null)
			{
				HostPage.RenderAction(writer, "Add", AddMethod);
			}
			if (DeleteMethod != null)
			{
				HostPage.RenderAction(writer, "Delete", DeleteMethod);
			}
		}
	}

	/// <summary>
	/// What a grid posted: every row's cells, the checked rows and their keys.
	/// </summary>
	public class GridState
	{
		public readonly ArrayList DeletedKeys = new ArrayList();
		public readonly List<GridRow> SelectedRows = new List<GridRow>();
		public bool BoundDataUpdated;

		public class GridColumnInfo
		{
			public readonly string ID;
			public readonly string Bind;

			public GridColumnInfo(string id, string bind)
			{
				ID = id;
				Bind = bind;
			}
		}

		public class GridCell
		{
			public readonly GridColumnInfo Column;
			public readonly object Value;

			public GridCell(GridColumnInfo column, object value)
			{
				Column = column;
				Value = value;
			}
		}

		public class GridRow
		{
			public readonly List<GridCell> Cells = new List<GridCell>();
		}
	}
}
