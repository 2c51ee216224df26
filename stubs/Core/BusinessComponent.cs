// Stand-in for the Welririx platform (Welririx.Core.Business): the base of the project's business components,
// their collections and the reflection that binding, copying and the store share. Written from the project's callers.
namespace Welririx.Core.Business
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;
	using Welririx.Core.Data;

	public interface IComponent
	{
		bool IsLoaded { get; }
		bool AutoLoad { get; set; }
		Result Clear();
		Result CopyFrom(object other);
		Result LoadByKey();
		Result LoadByID();
	}

	public interface IComponentCode
	{
		string Code { get; set; }
	}

	/// <summary>
	/// A component: value properties, a key named after its type (TypeKey), sub-components and child collections.
	/// </summary>
	public abstract class BusinessComponent : IComponent
	{
		public bool IsLoaded { get; set; }
		public bool AutoLoad { get; set; } = true;

		/// <summary>
		/// Empties the values and gives new empty sub-components and collections.
		/// </summary>
		public virtual Result Clear()
		{
			object empty = Activator.CreateInstance(GetType());
			ComponentModel model = ComponentModel.Of(GetType());
			foreach (PropertyInfo property in model.All)
			{
				property.SetValue(this, property.GetValue(empty, null), null);
			}
			IsLoaded = false;
			return Result.Success;
		}

		/// <summary>
		/// Copies the other's values and key, and copies of its sub-components; not IsLoaded nor child collections.
		/// </summary>
		public virtual Result CopyFrom(object other)
		{
			if (other == null)
			{
				return new Result(101L, ResultSeverity.Error, "Nothing to copy from.");
			}
			ComponentModel model = ComponentModel.Of(GetType());
			foreach (PropertyInfo property in model.Values)
			{
				property.SetValue(this, ComponentModel.GetValue(other, property.Name), null);
			}
			foreach (PropertyInfo property in model.Subs)
			{
				BusinessComponent source = ComponentModel.GetValue(other, property.Name) as BusinessComponent;
				BusinessComponent copy = null;
				if (source != null)
				{
					copy = (BusinessComponent) Activator.CreateInstance(source.GetType());
					copy.CopyFrom(source);
				}
				property.SetValue(this, copy, null);
			}
			return Result.Success;
		}

		public virtual Result LoadByKey()
		{
			return DataStore.Load(this);
		}

		/// <summary>
		/// Loads by the natural id; a component that has one says which values make it.
		/// </summary>
		public virtual Result LoadByID()
		{
			return Result.NoDataFound;
		}

		/// <summary>
		/// Loads the first stored component that the match accepts.
		/// </summary>
		protected Result LoadFirst(Predicate<object> match)
		{
			foreach (BusinessComponent stored in DataStore.Select(GetType()))
			{
				if (match(stored))
				{
					CopyFrom(stored);
					IsLoaded = true;
					return Result.Success;
				}
			}
			return Result.NoDataFound;
		}
	}

	/// <summary>
	/// A list of components of one type, loaded from the store with where criteria.
	/// </summary>
	public class ComponentCollection : IEnumerable
	{
		private readonly ArrayList m_Items = new ArrayList();
		private readonly Type m_ItemType;

		public ComponentCollection(Type itemType)
		{
			m_ItemType = itemType;
		}

		public int MaxCollectionRecords { get; set; }

		public int Count
		{
			get { return m_Items.Count; }
		}

		public object this[int index]
		{
			get { return m_Items[index]; }
		}

		public void Add(object item)
		{
			m_Items.Add(item);
		}

		public void Remove(object item)
		{
			m_Items.Remove(item);
		}

		public void Clear()
		{
			m_Items.Clear();
		}

		public object[] ToArray()
		{
			return m_Items.ToArray();
		}

		public IEnumerator GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		public Result Load(DBOperativeCollection wheres, DBOperativeCollection orders)
		{
			m_Items.Clear();
			foreach (object stored in DataStore.Select(m_ItemType))
			{
				if (MaxCollectionRecords > 0 && m_Items.Count >= MaxCollectionRecords)
				{
					break;
				}
				if (wheres == null || wheres.Matches(stored))
				{
					m_Items.Add(stored);
				}
			}
			return Result.Success;
		}
	}

	/// <summary>
	/// What binding, copying and the store see of a component type, and the common id paths over objects.
	/// </summary>
	public class ComponentModel
	{
		private static readonly Dictionary<Type, ComponentModel> s_Models = new Dictionary<Type, ComponentModel>();

		public readonly PropertyInfo Key;
		public readonly List<PropertyInfo> Values = new List<PropertyInfo>();
		public readonly List<PropertyInfo> Subs = new List<PropertyInfo>();
		public readonly List<PropertyInfo> All = new List<PropertyInfo>();

		private ComponentModel(Type type)
		{
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!property.CanRead || !property.CanWrite || property.DeclaringType == typeof(BusinessComponent) || property.GetIndexParameters().Length > 0)
				{
					continue;
				}
				All.Add(property);
				Type valueType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
				if (valueType.IsPrimitive || valueType.IsEnum || valueType == typeof(string) || valueType == typeof(decimal) || valueType == typeof(DateTime))
				{
					Values.Add(property);
					if (property.Name == type.Name + "Key")
					{
						Key = property;
					}
				}
				else if (typeof(IComponent).IsAssignableFrom(valueType))
				{
					Subs.Add(property);
				}
			}
		}

		public static ComponentModel Of(Type type)
		{
			lock (s_Models)
			{
				ComponentModel model;
				if (!s_Models.TryGetValue(type, out model))
				{
					model = new ComponentModel(type);
					s_Models[type] = model;
				}
				return model;
			}
		}

		/// <summary>
		/// The public property of that name, or one of an interface that the type implements.
		/// </summary>
		public static PropertyInfo FindProperty(Type type, string name)
		{
			PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property == null)
			{
				foreach (Type face in type.GetInterfaces())
				{
					property = face.GetProperty(name);
					if (property != null)
					{
						break;
					}
				}
			}
			return property;
		}

		public static object GetValue(object target, string name)
		{
			PropertyInfo property = target == null ? null : FindProperty(target.GetType(), name);
			return property == null ? null : property.GetValue(target, null);
		}

		/// <summary>
		/// Follows a property path (A.B.C) from an object; found is false where a step is missing.
		/// </summary>
		public static object GetPath(object target, string[] parts, int start, out bool found)
		{
			return GetPath(target, parts, start, parts.Length, out found);
		}

		private static object GetPath(object target, string[] parts, int start, int end, out bool found)
		{
			found = true;
			for (int i = start; i < end; i++)
			{
				PropertyInfo property = target == null ? null : FindProperty(target.GetType(), parts[i]);
				if (property == null)
				{
					found = false;
					return null;
				}
				target = property.GetValue(target, null);
			}
			return target;
		}

		/// <summary>
		/// Sets the last property of a path, converting the value to its type.
		/// </summary>
		public static void SetPath(object target, string[] parts, int start, object value)
		{
			bool found;
			object owner = GetPath(target, parts, start, parts.Length - 1, out found);
			PropertyInfo property = owner == null ? null : FindProperty(owner.GetType(), parts[parts.Length - 1]);
			if (property != null && property.CanWrite)
			{
				property.SetValue(owner, Converter.ChangeType(value, property.PropertyType), null);
			}
		}

		/// <summary>
		/// Whether the object's type, or one of its interfaces less the I, has that name.
		/// </summary>
		public static bool IsNamed(object target, string name)
		{
			if (target == null)
			{
				return false;
			}
			if (target.GetType().Name == name)
			{
				return true;
			}
			foreach (Type face in target.GetType().GetInterfaces())
			{
				if (face.Name == "I" + name)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The value a common id (Type.Property...) names on a row: the first part names the row's type.
		/// </summary>
		public static object Evaluate(object row, string commonId, out bool found)
		{
			string[] parts = commonId.Split('.');
			if (IsNamed(row, parts[0]))
			{
				return GetPath(row, parts, 1, out found);
			}
			found = false;
			return null;
		}
	}
}
