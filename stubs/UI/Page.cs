// Stand-in for the Welririx platform (Welririx.UI.Web.Controls): the page that shows the active applet's view,
// binds its controls to the applet's components and calls the applet's methods that its buttons name.
namespace Welririx.UI.Web.Controls
{
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.UI.Web;

	/// <summary>
	/// A control whose value is bound to a path: a component's id in the applet's CompList, then properties.
	/// </summary>
	public interface IBoundControl
	{
		string Bind { get; set; }
	}

	public class Page : System.Web.UI.Page
	{

		public string HeaderTitle { get; set; }

		protected internal VisualApplet Applet { get; private set; }

		private bool IsPost
		{
			get { return Request.HttpMethod == "POST"; }
		}

		/// <summary>
		/// Shows a command's message on the next page.
		/// </summary>
		public static Result AddCommand(CmdShowMessageBox command)
		{
			AppletHost.Current.Messages.Add(command.Text);
			return Result.Success;
		}

		#region Lifecycle
		/// <summary>
		/// Every form post is a postback, whatever hidden fields it carries.
		/// </summary>
		protected override System.Collections.Specialized.NameValueCollection DeterminePostBackMode()
		{
			return IsPost ? Request.Form : null;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			EnableViewState = false;
			AppletHost host = AppletHost.Current;
			host.Changed = false;
			Applet = host.Active;
			if (Applet == null)
			{
				Response.Redirect("~/Default.aspx");
			}
			string view = ViewPageUrl(Applet);
			if (string.Compare(VirtualPathUtility.ToAbsolute(view), Request.Path, StringComparison.OrdinalIgnoreCase) != 0)
			{
				Response.Redirect(view);
			}
			Applet.CurrentPage = this;
			AddView();
			Form.Controls.AddAt(0, new HostHeader());
		}

		/// <summary>
		/// Adds the applet's view where the page does not hold it itself.
		/// </summary>
		protected virtual void AddView()
		{
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);
			AppletHost host = AppletHost.Current;
			if (IsPost)
			{
				ReadControls(this);
				Dispatch(host);
			}
			else if (Applet.InitialLoadPending)
			{
				host.Report(Applet.RunInitialLoad());
			}
			if (host.Changed)
			{
				Applet.CurrentPage = null;
				Response.Redirect(host.Active == null ? "~/Default.aspx" : ViewPageUrl(host.Active));
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			FillControls(this);
		}

		/// <summary>
		/// Calls the applet method that the pressed button (or the changed box) names: Method[|key][|source].
		/// </summary>
		private void Dispatch(AppletHost host)
		{
			string action = Request.Form["__ACTION"];
			if (string.IsNullOrEmpty(action))
			{
				action = Request.Form["__CHANGE"];
			}
			if (string.IsNullOrEmpty(action))
			{
				return;
			}
			string[] parts = action.Split('|');
			if (parts.Length > 2 && parts[2].Length > 0)
			{
				Applet.VContext.SourceID = parts[2];
			}
			if (parts[0] == "__Close")
			{
				Applet.Invoke("CloseView", new object[] { false });
				return;
			}
			object[] args = parts.Length > 1 && parts[1].Length > 0 ? new object[] { int.Parse(parts[1]) } : new object[0];
			host.Report(Applet.Invoke(parts[0], args));
		}
		#endregion

		#region Binding
		public static string ViewPageUrl(VisualApplet applet)
		{
			string view = applet.CurrentView;
			return view != null && view.EndsWith(".ascx") ? "~/Search.aspx" : view;
		}

		public static object GetBound(VisualApplet applet, string bind, out bool found)
		{
			found = false;
			string[] parts = bind == null ? new string[0] : bind.Split('.');
			object root = parts.Length == 0 ? null : applet.CompList.GetByID(parts[0]);
			return root == null ? null : ComponentModel.GetPath(root, parts, 1, out found);
		}

		/// <summary>
		/// Writes a value into the bound component property; false where it does not convert to its type.
		/// </summary>
		public static bool SetBound(VisualApplet applet, string bind, object value)
		{
			string[] parts = bind == null ? new string[0] : bind.Split('.');
			object root = parts.Length < 2 ? null : applet.CompList.GetByID(parts[0]);
			if (root != null)
			{
				try
				{
					ComponentModel.SetPath(root, parts, 1, value);
				}
				catch (Exception e)
				{
					if (e is FormatException || e is InvalidCastException || e is OverflowException)
					{
						return false;
					}
					throw;
				}
			}
			return true;
		}

		private void ReadControls(Control parent)
		{
			Hashtable values = Applet.VContext.ControlValues;
			foreach (Control control in parent.Controls)
			{
				object posted = null;
				if (control is EditBox && ((EditBox) control).Enabled && !((EditBox) control).ReadOnly)
				{
					posted = ((EditBox) control).Text;
				}
				else if (control is CheckBox)
				{
					((CheckBox) control).Checked = Request.Form[control.UniqueID] != null;
					posted = ((CheckBox) control).Checked;
				}
				else if (control is DropDownBox)
				{
					posted = ((DropDownBox) control).SelectedValue;
				}
				if (posted != null)
				{
					values[control.UniqueID] = posted;
					bool converted = SetBound(Applet, ((IBoundControl) control).Bind, posted);
					if (control is EditBox)
					{
						((EditBox) control).ConversionFailed = !converted;
					}
				}
				else if (control is Grid)
				{
					Grid grid = (Grid) control;
					bool found;
					grid.Rows = GetBound(Applet, grid.Bind, out found) as IEnumerable;
					values[grid.UniqueID] = grid.ReadState(Request.Form.GetValues(grid.UniqueID + "$row"));
				}
				ReadControls(control);
			}
		}

		/// <summary>
		/// Shows the components' values; an unbound control keeps its value in ControlValues from one showing to the next.
		/// </summary>
		private void FillControls(Control parent)
		{
			Hashtable values = Applet.VContext.ControlValues;
			foreach (Control control in parent.Controls)
			{
				IBoundControl bound = control as IBoundControl;
				bool found = false;
				object value = bound == null ? null : GetBound(Applet, bound.Bind, out found);
				if (found)
				{
					Applet.VContext.Binds[control.UniqueID] = bound.Bind;
				}
				if (control is Grid)
				{
					((Grid) control).Rows = value as IEnumerable;
				}
				else if (control is CheckBox)
				{
					CheckBox box = (CheckBox) control;
					if (found || (!IsPost && values[box.UniqueID] is bool))
					{
						box.Checked = found ? value is bool && (bool) value : (bool) values[box.UniqueID];
					}
				}
				else if (control is DropDownBox && found && value != null && ((DropDownBox) control).Items.FindByValue(value.ToString()) != null)
				{
					((DropDownBox) control).SelectedValue = value.ToString();
				}
				else if (control is ITextControl && bound != null)
				{
					ITextControl text = (ITextControl) control;
					if (found)
					{
						if (!(control is EditBox) || ((EditBox) control).ValidationMessage == null)
						{
							text.Text = Format(value);
						}
					}
					else if (!string.IsNullOrEmpty(text.Text))
					{
						values[control.UniqueID] = text.Text;
					}
					else if (values[control.UniqueID] is string)
					{
						text.Text = (string) values[control.UniqueID];
					}
				}
				FillControls(control);
			}
		}

		public static string Format(object value)
		{
			if (value is DateTime)
			{
				return ((DateTime) value).ToString("yyyy-MM-dd");
			}
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture) : Converter.CastToString(value);
		}
		#endregion

		#region Validation and rendering
		/// <summary>
		/// Checks required and typed boxes and shows a message beside each one that fails.
		/// </summary>
		public bool ValidateControls()
		{
			bool valid = true;
			foreach (EditBox box in Find<EditBox>(this, new ArrayList()))
			{
				if (!box.Enabled || box.ReadOnly)
				{
					continue;
				}
				if (box.Required && box.Text.Trim().Length == 0)
				{
					box.ValidationMessage = "This field is required.";
				}
				else if (box.ConversionFailed)
				{
					box.ValidationMessage = "This is not a valid value.";
				}
				valid &= box.ValidationMessage == null;
			}
			return valid;
		}

		public static ArrayList Find<T>(Control parent, ArrayList list)
		{
			foreach (Control control in parent.Controls)
			{
				if (control is T)
				{
					list.Add(control);
				}
				Find<T>(control, list);
			}
			return list;
		}

		public Control FindControlDeep(string id)
		{
			foreach (Control control in Find<Control>(this, new ArrayList()))
			{
				if (control.ID == id)
				{
					return control;
				}
			}
			return null;
		}

		/// <summary>
		/// A button that posts the form with an action: Method[|key][|source].
		/// </summary>
		public static void RenderAction(HtmlTextWriter writer, string text, string action)
		{
			writer.Write("<button type=\"submit\" name=\"__ACTION\" value=\"" + HttpUtility.HtmlAttributeEncode(action) + "\">" + HttpUtility.HtmlEncode(text) + "</button> ");
		}

		public static void RenderMessages(HtmlTextWriter writer, AppletHost host)
		{
			foreach (string message in host.Messages)
			{
				writer.Write("<p class=\"message\">" + HttpUtility.HtmlEncode(message) + "</p>");
			}
			host.Messages.Clear();
		}

		/// <summary>
		/// The host's part of every view: home, title, the modal view's Close, the messages.
		/// </summary>
		private class HostHeader : Control
		{
			protected override void Render(HtmlTextWriter writer)
			{
				Welririx.UI.Web.Controls.Page page = (Welririx.UI.Web.Controls.Page) Page;
				writer.Write("<input type=\"hidden\" name=\"__CHANGE\" value=\"\" /><a href=\"" + ResolveUrl("~/Default.aspx") + "\">Home</a>");
				writer.Write("<h2>" + HttpUtility.HtmlEncode(page.Applet.CurrentTitle ?? page.HeaderTitle) + "</h2>");
				if (page.Applet.IsModal)
				{
					RenderAction(writer, "Close", "__Close");
				}
				RenderMessages(writer, AppletHost.Current);
			}
		}
		#endregion
	}

	public class InfoViewerPage : Page
	{
	}
}
