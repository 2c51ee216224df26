// Stand-in for the Welririx platform (Welririx.UI.Web): applets, the stack of them that the host keeps in the
// ASP.NET session, and the home page whose menu (Web.config, keys "Menu:...") starts them. Written from the project's callers.
namespace Welririx.UI.Web.Events
{
	using Welririx.Core;

	public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.UI.Web
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Configuration;
	using System.Reflection;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using Welririx.Core;
	using Welririx.UI.Web.Events;

	public class CmdShowMessageBox
	{
		public enum MessageBoxType
		{
			OK
		}

		public readonly string Text;

		public CmdShowMessageBox(string text)
		{
			Text = text;
		}
	}

	public class CmdUpdateRecordSuccess : CmdShowMessageBox
	{
		public CmdUpdateRecordSuccess() : base("Record updated successfully.")
		{
		}
	}

	/// <summary>
	/// Components of one applet, by id.
	/// </summary>
	public class ComponentList
	{
		private readonly Hashtable m_Components = new Hashtable();

		public object GetByID(string id)
		{
			return m_Components[id];
		}

		public void Add(object component, string id)
		{
			m_Components[id] = component;
		}

		public void Clear()
		{
			m_Components.Clear();
		}
	}

	/// <summary>
	/// What one applet keeps of its views: the values of their controls by decorated name, and the popup's source.
	/// </summary>
	public class VolatileContext
	{
		public readonly string InstanceId = "A" + Guid.NewGuid().ToString("N");
		public readonly Hashtable ControlValues = new Hashtable();
		public readonly Hashtable Binds = new Hashtable();
		public string SourceID;

		public HttpSessionState Session
		{
			get { return HttpContext.Current == null ? null : HttpContext.Current.Session; }
		}
	}

	/// <summary>
	/// The applets of one session, the last one active; and the messages that the next page shows.
	/// </summary>
	public class AppletHost
	{
		private readonly List<VisualApplet> m_Applets = new List<VisualApplet>();
		public readonly List<string> Messages = new List<string>();
		public bool Changed;

		public static AppletHost Current
		{
			get
			{
				HttpSessionState session = HttpContext.Current.Session;
				AppletHost host = (AppletHost) session["Welririx.AppletHost"];
				if (host == null)
				{
					host = new AppletHost();
					session["Welririx.AppletHost"] = host;
				}
				return host;
			}
		}

		public VisualApplet Active
		{
			get { return m_Applets.Count == 0 ? null : m_Applets[m_Applets.Count - 1]; }
		}

		/// <summary>
		/// Creates the applet by full type name, sets its default values and calls the InitView that fits the arguments.
		/// </summary>
		public Result Start(string typeName, VisualApplet parent, EventDelegate onDone, object[] args)
		{
			Type type = ServerApplication.FindType(typeName);
			if (type == null || !typeof(VisualApplet).IsAssignableFrom(type))
			{
				return Report(new Result(103L, ResultSeverity.Error, "Applet not found: " + typeName));
			}
			VisualApplet applet = (VisualApplet) Activator.CreateInstance(type);
			applet.Host = this;
			applet.OnDone = onDone;
			applet.InitialLoadPending = true;
			m_Applets.Add(applet);
			Changed = true;
			Result result = applet.Invoke("SetDefaultValues", new object[0]);
			if (result.IsSuccess)
			{
				result = applet.Invoke("InitView", args ?? new object[0]);
			}
			return Report(result);
		}

		/// <summary>
		/// Ends the applet and those above it; when notify, its caller's delegate gets the arguments.
		/// </summary>
		public void End(VisualApplet applet, bool notify, object[] args)
		{
			int index = m_Applets.IndexOf(applet);
			for (int i = m_Applets.Count - 1; i >= index && index >= 0; i--)
			{
				m_Applets[i].Invoke("CleanUpStateSettings", new object[0]);
				m_Applets.RemoveAt(i);
			}
			Changed = true;
			if (notify && applet.OnDone != null)
			{
				Report(applet.OnDone(args));
			}
		}

		public void EndAll()
		{
			if (m_Applets.Count > 0)
			{
				End(m_Applets[0], false, null);
			}
		}

		public Result Report(Result result)
		{
			if (result != null && !result.IsSuccess && !string.IsNullOrEmpty(result.Description))
			{
				Messages.Add(result.Description);
			}
			return result ?? Result.Success;
		}
	}

	/// <summary>
	/// An applet: components, state values and views. Its views are a page and the modal views over it.
	/// </summary>
	public class VisualApplet
	{
		private readonly Hashtable m_State = new Hashtable();
		private readonly ComponentList m_CompList = new ComponentList();
		internal readonly List<string> Views = new List<string>();
		internal readonly List<string> Titles = new List<string>();
		internal AppletHost Host;
		internal EventDelegate OnDone;
		internal bool InitialLoadPending;

		public Welririx.UI.Web.Controls.Page CurrentPage;

		protected virtual string PageUrl
		{
			get { return null; }
		}

		public static string PagePath
		{
			get { return ConfigurationManager.AppSettings["PagePath"] ?? "~/Building"; }
		}

		protected internal ComponentList CompList
		{
			get { return m_CompList; }
		}

		public VolatileContext VContext { get; } = new VolatileContext();

		protected object CurrentUser
		{
			get { return HttpContext.Current == null ? null : HttpContext.Current.User; }
		}

		/// <summary>
		/// The view shown now: the last one picked, else PageUrl.
		/// </summary>
		public string CurrentView
		{
			get { return Views.Count > 0 ? Views[Views.Count - 1] : PageUrl; }
		}

		public string CurrentTitle
		{
			get { return Titles.Count > 0 ? Titles[Titles.Count - 1] : null; }
		}

		#region Lifecycle
		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		public virtual Result InitView()
		{
			return Result.Success;
		}

		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected virtual void CleanUpStateSettings()
		{
		}
		#endregion

		#region Views
		protected Result SetViewPage(string url)
		{
			Views.Clear();
			Titles.Clear();
			return ShowView(url, null);
		}

		protected Result OpenWindow(string url, int width, int height)
		{
			return SetViewPage(url);
		}

		protected Result OpenModalWindow(string url, int width, int height, string title)
		{
			return ShowView(url, title);
		}

		private Result ShowView(string url, string title)
		{
			Views.Add(url);
			Titles.Add(title);
			InitialLoadPending = true;
			Host.Changed = true;
			return Result.Success;
		}

		/// <summary>
		/// Closes the current modal view.
		/// </summary>
		protected Result CloseView(bool refresh)
		{
			if (Views.Count > 1)
			{
				Views.RemoveAt(Views.Count - 1);
				Titles.RemoveAt(Titles.Count - 1);
				Host.Changed = true;
			}
			else
			{
				Host.End(this, false, null);
			}
			return Result.Success;
		}

		/// <summary>
		/// Closes the modal view, then calls that method of this applet with those arguments.
		/// </summary>
		protected Result CloseModalView(string method, params object[] args)
		{
			CloseView(true);
			return Invoke(method, args);
		}

		/// <summary>
		/// Ends this applet; when notify, its caller's delegate gets the arguments.
		/// </summary>
		protected Result CloseModalView(bool notify, params object[] args)
		{
			Host.End(this, notify, args);
			return Result.Success;
		}

		public bool IsModal
		{
			get { return CurrentTitle != null; }
		}
		#endregion

		#region Applets and components
		protected Result CallChildApplet(string typeName)
		{
			return CallChildApplet(typeName, null);
		}

		protected Result CallChildApplet(string typeName, EventDelegate onDone, params object[] args)
		{
			return Host.Start(typeName, this, onDone, args);
		}

		protected void ReturnToHomePage()
		{
			Host.EndAll();
		}

		protected object NewComponent(string typeName)
		{
			return ServerApplication.NewComponent(typeName, null, CurrentUser);
		}
		#endregion

		#region State values
		protected void SaveStateValue(string name, object value)
		{
			m_State[name] = value;
		}

		protected object GetStateValue(string name)
		{
			return m_State[name];
		}

		protected void ClearStateValue(string name)
		{
			m_State.Remove(name);
		}
		#endregion

		#region Controls and messages
		protected object GetControlValue(string decoratedName)
		{
			return decoratedName == null ? null : VContext.ControlValues[decoratedName];
		}

		protected object GetControlValueContaining(string part)
		{
			foreach (DictionaryEntry entry in VContext.ControlValues)
			{
				if (entry.Key.ToString().IndexOf(part) >= 0)
				{
					return entry.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Sets a control's value, and the component property that it is bound to.
		/// </summary>
		protected void SetControlValue(string decoratedName, object value)
		{
			VContext.ControlValues[decoratedName] = value;
			string bind = (string) VContext.Binds[decoratedName];
			if (bind != null)
			{
				Welririx.UI.Web.Controls.Page.SetBound(this, bind, value);
			}
		}

		public string GetDecoratedName(string id)
		{
			Control control = CurrentPage == null ? null : CurrentPage.FindControlDeep(id);
			if (control != null)
			{
				return control.UniqueID;
			}
			foreach (DictionaryEntry entry in VContext.ControlValues)
			{
				string name = entry.Key.ToString();
				if (name == id || name.EndsWith("$" + id))
				{
					return name;
				}
			}
			return null;
		}

		protected Control FindControl(string id)
		{
			return CurrentPage == null ? null : CurrentPage.FindControlDeep(id);
		}

		protected bool ValidatePageControls()
		{
			return CurrentPage == null || CurrentPage.ValidateControls();
		}

		protected void SetValidationMessage(string id, string message)
		{
			Welririx.UI.Web.Controls.EditBox box = FindControl(id) as Welririx.UI.Web.Controls.EditBox;
			if (box != null)
			{
				box.ValidationMessage = message;
			}
		}

		protected Result OpenMessageBox(string text)
		{
			Host.Messages.Add(text);
			return Result.Success;
		}

		protected Result OpenMessageBox(string text, CmdShowMessageBox.MessageBoxType type)
		{
			return OpenMessageBox(text);
		}

		protected void OpenErrorBox(Exception e)
		{
			Host.Messages.Add(e.Message);
		}

		/// <summary>
		/// Reads one of the project's own strings (Web.config appSettings).
		/// </summary>
		protected string LoadLocalString(string name, string[] args)
		{
			return string.Format(ConfigurationManager.AppSettings[name] ?? name, args);
		}
		#endregion

		#region Calls by name
		public bool HasMethod(string name)
		{
			return Array.Exists(GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), delegate(MethodInfo method) { return method.Name == name; });
		}

		private static bool IsParams(MethodInfo method)
		{
			ParameterInfo[] parameters = method.GetParameters();
			return parameters.Length == 1 && parameters[0].IsDefined(typeof(ParamArrayAttribute), false);
		}

		/// <summary>
		/// Calls the method of that name whose parameters fit the arguments; a void method answers Success.
		/// </summary>
		public Result Invoke(string name, object[] args)
		{
			MethodInfo found = null;
			foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (method.Name == name && (Fits(method.GetParameters(), args) || IsParams(method)))
				{
					found = method;
					if (Fits(method.GetParameters(), args))
					{
						break;
					}
				}
			}
			if (found == null)
			{
				return new Result(104L, ResultSeverity.Error, "No method " + name + " fits.");
			}
			try
			{
				object answer = found.Invoke(this, IsParams(found) && !Fits(found.GetParameters(), args) ? new object[] { args } : args);
				return answer as Result ?? Result.Success;
			}
			catch (TargetInvocationException e)
			{
				return new Result(105L, ResultSeverity.Error, e.InnerException.Message);
			}
		}

		private static bool Fits(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
			{
				return false;
			}
			for (int i = 0; i < args.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
				{
					return false;
				}
			}
			return true;
		}

		internal Result RunInitialLoad()
		{
			InitialLoadPending = false;
			return Invoke("InitialLoad", new object[0]);
		}
		#endregion
	}

	public class ChildVisualApplet : VisualApplet
	{
	}

	/// <summary>
	/// An applet that shows one record, opened with its key.
	/// </summary>
	public class InfoViewerApplet : VisualApplet
	{
		public virtual Result InitView(object key)
		{
			return InitView();
		}

		/// <summary>
		/// Nothing more in the stand-in: the applet loads its component itself.
		/// </summary>
		protected void InitInfoViewer(object key, string componentId)
		{
		}
	}

	/// <summary>
	/// The home page: a menu from the appSettings whose keys begin with "Menu:"; a value is an applet's full type
	/// name, then the InitView arguments, each after a '|' (true/false, a whole number, else text).
	/// </summary>
	public class HomePage : System.Web.UI.Page
	{
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			string start = Request.QueryString["start"];
			string entry = start == null ? null : ConfigurationManager.AppSettings["Menu:" + start];
			if (entry != null)
			{
				string[] parts = entry.Split('|');
				object[] args = new object[parts.Length - 1];
				for (int i = 1; i < parts.Length; i++)
				{
					bool flag;
					int number;
					args[i - 1] = bool.TryParse(parts[i], out flag) ? (object) flag : int.TryParse(parts[i], out number) ? (object) number : parts[i];
				}
				AppletHost host = AppletHost.Current;
				host.EndAll();
				host.Start(parts[0], null, null, args);
				if (host.Active != null)
				{
					Response.Redirect(Welririx.UI.Web.Controls.Page.ViewPageUrl(host.Active));
				}
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<html><head><title>Welririx CDR</title></head><body><h2>Welririx CDR: Building</h2>");
			Welririx.UI.Web.Controls.Page.RenderMessages(writer, AppletHost.Current);
			writer.Write("<ul>");
			foreach (string key in ConfigurationManager.AppSettings.AllKeys)
			{
				if (key.StartsWith("Menu:"))
				{
					string name = HttpUtility.HtmlEncode(key.Substring(5));
					writer.Write("<li><a href=\"Default.aspx?start=" + HttpUtility.UrlEncode(key.Substring(5)) + "\">" + name + "</a></li>");
				}
			}
			writer.Write("</ul></body></html>");
		}
	}
}
