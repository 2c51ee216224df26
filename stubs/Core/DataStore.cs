// Stand-in for the Welririx platform's data layer (Welririx.Core.Data): an in-memory store, loaded at start from the
// project's reference data file (the ReferenceData setting), and the where criteria that the project builds.
namespace Welririx.Core.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Configuration;
	using System.IO;
	using System.Reflection;
	using System.Xml;
	using Welririx.Core.Business;

	/// <summary>
	/// Keeps its own copies of components, one table a type, by key (from 2 up). A sub-component is kept
	/// by its key, else by its code, and loaded again with its owner; child collections are not kept.
	/// </summary>
	public static class DataStore
	{
		private static readonly object s_Lock = new object();
		private static Dictionary<Type, SortedDictionary<int, Hashtable>> s_Tables;
		private static int s_NextKey = 2;

		private static SortedDictionary<int, Hashtable> Table(Type type)
		{
			if (s_Tables == null)
			{
				s_Tables = new Dictionary<Type, SortedDictionary<int, Hashtable>>();
				LoadReferenceData();
			}
			SortedDictionary<int, Hashtable> table;
			if (!s_Tables.TryGetValue(type, out table))
			{
				table = new SortedDictionary<int, Hashtable>();
				s_Tables[type] = table;
			}
			return table;
		}

		public static Result Insert(BusinessComponent component)
		{
			lock (s_Lock)
			{
				SortedDictionary<int, Hashtable> table = Table(component.GetType());
				int key = s_NextKey++;
				ComponentModel.Of(component.GetType()).Key.SetValue(component, key, null);
				table[key] = ToRow(component);
				component.IsLoaded = true;
				return Result.Success;
			}
		}

		public static Result Update(BusinessComponent component)
		{
			lock (s_Lock)
			{
				SortedDictionary<int, Hashtable> table = Table(component.GetType());
				int key = KeyOf(component);
				if (!table.ContainsKey(key))
				{
					return new Result(102L, ResultSeverity.Error, "The record to update was not found.");
				}
				table[key] = ToRow(component);
				return Result.Success;
			}
		}

		public static Result Delete(BusinessComponent component)
		{
			lock (s_Lock)
			{
				return Table(component.GetType()).Remove(KeyOf(component)) ? Result.Success : Result.NoDataFound;
			}
		}

		/// <summary>
		/// Loads the component by its key; NoDataFound where there is none.
		/// </summary>
		public static Result Load(BusinessComponent component)
		{
			lock (s_Lock)
			{
				Hashtable row;
				if (!Table(component.GetType()).TryGetValue(KeyOf(component), out row))
				{
					return Result.NoDataFound;
				}
				component.Clear();
				FromRow(component, row);
				return Result.Success;
			}
		}

		/// <summary>
		/// New copies of every stored component of the type, in key order.
		/// </summary>
		public static List<object> Select(Type type)
		{
			lock (s_Lock)
			{
				List<object> list = new List<object>();
				foreach (Hashtable row in Table(type).Values)
				{
					BusinessComponent component = (BusinessComponent) Activator.CreateInstance(type);
					FromRow(component, row);
					list.Add(component);
				}
				return list;
			}
		}

		private static int KeyOf(BusinessComponent component)
		{
			return (int) ComponentModel.Of(component.GetType()).Key.GetValue(component, null);
		}

		private static Hashtable ToRow(BusinessComponent component)
		{
			Hashtable row = new Hashtable();
			ComponentModel model = ComponentModel.Of(component.GetType());
			foreach (PropertyInfo property in model.Values)
			{
				row[property.Name] = property.GetValue(component, null);
			}
			foreach (PropertyInfo property in model.Subs)
			{
				BusinessComponent sub = property.GetValue(component, null) as BusinessComponent;
				ComponentModel subModel = sub == null ? null : ComponentModel.Of(sub.GetType());
				if (subModel != null && subModel.Key != null && (int) subModel.Key.GetValue(sub, null) > 1)
				{
					row[property.Name] = subModel.Key.GetValue(sub, null);
				}
				else if (sub is IComponentCode)
				{
					row[property.Name] = ((IComponentCode) sub).Code;
				}
			}
			return row;
		}

		private static void FromRow(BusinessComponent component, Hashtable row)
		{
			ComponentModel model = ComponentModel.Of(component.GetType());
			foreach (PropertyInfo property in model.Values)
			{
				if (row.ContainsKey(property.Name))
				{
					property.SetValue(component, row[property.Name], null);
				}
			}
			foreach (PropertyInfo property in model.Subs)
			{
				BusinessComponent sub = property.GetValue(component, null) as BusinessComponent;
				if (sub != null && row[property.Name] != null)
				{
					LoadSub(sub, row[property.Name]);
				}
			}
			component.IsLoaded = true;
		}

		private static void LoadSub(BusinessComponent sub, object reference)
		{
			ComponentModel model = ComponentModel.Of(sub.GetType());
			Hashtable found = null;
			if (reference is int)
			{
				model.Key.SetValue(sub, reference, null);
				Table(sub.GetType()).TryGetValue((int) reference, out found);
			}
			else
			{
				((IComponentCode) sub).Code = (string) reference;
				foreach (Hashtable row in Table(sub.GetType()).Values)
				{
					if (reference.Equals(row["Code"]))
					{
						found = row;
					}
				}
			}
			if (found != null)
			{
				FromRow(sub, found);
			}
		}

		/// <summary>
		/// Reads the reference data: one element a row, named after its component type, one attribute a property.
		/// </summary>
		private static void LoadReferenceData()
		{
			string file = ConfigurationManager.AppSettings["ReferenceData"];
			if (string.IsNullOrEmpty(file))
			{
				return;
			}
			XmlDocument document = new XmlDocument();
			document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
			foreach (XmlNode node in document.DocumentElement.ChildNodes)
			{
				Type type = node is XmlElement ? FindComponentType(node.Name) : null;
				if (type == null)
				{
					continue;
				}
				ComponentModel model = ComponentModel.Of(type);
				Hashtable row = new Hashtable();
				foreach (XmlAttribute attribute in node.Attributes)
				{
					PropertyInfo property = model.All.Find(delegate(PropertyInfo p) { return p.Name == attribute.Name; });
					if (model.Subs.Contains(property))
					{
						int key;
						row[attribute.Name] = int.TryParse(attribute.Value, out key) ? (object) key : attribute.Value;
					}
					else if (property != null)
					{
						row[attribute.Name] = Converter.ChangeType(attribute.Value, property.PropertyType);
					}
				}
				int rowKey = model.Key != null && row[model.Key.Name] != null ? (int) row[model.Key.Name] : s_NextKey;
				if (model.Key != null)
				{
					row[model.Key.Name] = rowKey;
				}
				s_NextKey = Math.Max(s_NextKey, rowKey + 1);
				Table(type)[rowKey] = row;
			}
		}

		private static Type FindComponentType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic)
				{
					continue;
				}
				foreach (Type type in assembly.GetExportedTypes())
				{
					if (type.Name == name && typeof(BusinessComponent).IsAssignableFrom(type))
					{
						return type;
					}
				}
			}
			return null;
		}
	}
}
