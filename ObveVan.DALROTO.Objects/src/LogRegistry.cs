/*
 * Singleton registry for logging that registers the Storage and LogRecord types when it is
 * created. It also collects log criteria: a list of members per type, added one at a time or in
 * bulk from all public instance fields or properties whose type is a value type or string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObveVan.DALROTO.Objects
{
	public class LogRegistry : Registry
	{
#region Singleton infrastructure
		private LogRegistry() 
		{ 
			AddType(typeof(Storage));
			AddType(typeof(LogRecord));
		}

		public static LogRegistry Instance
		{
			get { return _Instance; }
		}

		private static readonly LogRegistry _Instance = new LogRegistry();
#endregion
#region Public methods
		/// <summary>
		/// Keyed by the member's ReflectedType. Unlike the bulk methods, this does not skip a
		/// member already listed.
		/// </summary>
		public void AddLogCriteria(MemberInfo member_info)
		{
			if (!_LogCriterias.ContainsKey(member_info.ReflectedType))
				_LogCriterias.Add(member_info.ReflectedType, new List<MemberInfo>());
			_LogCriterias[member_info.ReflectedType].Add(member_info);
		}

		public void AddLogCriteria_AllFields(Type type)
		{
			foreach (var field_info in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// Only value types and strings qualify: an int or string field is added, a List
				// field is not.
				if (field_info.FieldType.IsValueType || field_info.FieldType == typeof(string))
				{
					if (!_LogCriterias.ContainsKey(type))
						_LogCriterias.Add(type, new List<MemberInfo>());
					if(!_LogCriterias[type].Contains(field_info))
						_LogCriterias[type].Add(field_info);
				}
			}
		}

		public void AddLogCriteria_AllProperties(Type type)
		{
			foreach (var property_info in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property_info.PropertyType.IsValueType || property_info.PropertyType == typeof(string))
				{
					if (!_LogCriterias.ContainsKey(type))
						_LogCriterias.Add(type, new List<MemberInfo>());
					if (!_LogCriterias[type].Contains(property_info))
						_LogCriterias[type].Add(property_info);
				}
			}
		}
#endregion
#region Private members

		/// <summary>
		/// Maps each type to the members collected for it; entries are only ever added.
		/// </summary>
		Dictionary<Type, List<MemberInfo>> _LogCriterias = new Dictionary<Type, List<MemberInfo>>();
#endregion
	}
}
