// Stand-in for the Welririx platform (Welririx.Core): creates components by type name, written from the project's callers.
namespace Welririx.Core
{
	using System;

	public static class ServerApplication
	{
		/// <summary>
		/// Creates the component whose full type name is given; null when there is no such type.
		/// </summary>
		public static object NewComponent(string typeName, object context, object user)
		{
			Type type = FindType(typeName);
			return type == null ? null : Activator.CreateInstance(type);
		}

		/// <summary>
		/// Creates the class X that stands beside the interface IX.
		/// </summary>
		public static T NewComponent<T>() where T : class
		{
			return (T) NewComponent(typeof(T).Namespace + "." + typeof(T).Name.Substring(1), null, null);
		}

		public static DateTime GetDateToday()
		{
			return DateTime.Today;
		}

		public static Type FindType(string typeName)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(typeName, false);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}
	}

	public static class Converter
	{
		public static string CastToString(object value)
		{
			return value == null ? "" : value.ToString();
		}

		/// <summary>
		/// Converts text or a value to the given type; throws FormatException when it does not convert.
		/// </summary>
		public static object ChangeType(object value, Type type)
		{
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (value == null || (value is string && ((string) value).Trim().Length == 0 && target != typeof(string)))
			{
				return target.IsValueType && target == type ? Activator.CreateInstance(type) : null;
			}
			if (target.IsInstanceOfType(value))
			{
				return value;
			}
			return System.Convert.ChangeType(value is string ? ((string) value).Trim() : value, target, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

// The project names these namespaces; the types it uses from them stand in the others.
namespace Welririx.Core.Messages
{
	internal static class NamespaceMarker
	{
	}
}

namespace Welririx.Core.Field.Table
{
	internal static class NamespaceMarker
	{
	}
}

namespace Welririx.Search.Xpressions
{
	internal static class NamespaceMarker
	{
	}
}
