// Stand-in for Unity's script messaging: finds a script's message methods (public and private, inherited) by name and calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Looks up a script's methods of a given name with at most one parameter, caching them per
	/// type and name. It calls the chosen method, converting a primitive or enum argument, and
	/// reports exceptions instead of throwing them.
	/// </summary>
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		// The methods of that name with 0 or 1 parameters, most derived class first (engine classes are not searched).
		static MethodInfo[] Candidates(Type type, string name)
		{
			MethodInfo[] found;
			if (s_Cache.TryGetValue((type, name), out found))
			{
				return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
					{
						list.Add(m);
					}
				}
			}
			found = list.ToArray();
			s_Cache[(type, name)] = found;
			return found;
		}

		internal static MethodInfo Find(Type type, string name, bool hasValue)
		{
			MethodInfo[] candidates = Candidates(type, name);
			int wanted = hasValue ? 1 : 0;
			foreach (MethodInfo m in candidates)
			{
				if (m.GetParameters().Length == wanted)
				{
					return m;
				}
			}
			return candidates.Length > 0 ? candidates[0] : null;
		}

		// Calls the method; an exception is reported (printed, kept in PlayerLoop.Exceptions) and false returned.
		internal static bool Call(object target, MethodInfo method, object value, bool hasValue, out object result)
		{
			result = null;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				if (!hasValue)
				{
					Debug.LogError("Failed to call function " + method.Name + " of class " + target.GetType().Name
						+ "\nCalling function " + method.Name + " with no parameters but the function requires 1.");
					return false;
				}
				args = new object[] { Convert(value, parameters[0].ParameterType) };
			}
			try
			{
				result = method.Invoke(target, args);
				return true;
			}
			catch (TargetInvocationException e)
			{
				PlayerLoop.Report(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				PlayerLoop.Report(e);
			}
			return false;
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			if (value is IConvertible && (type.IsPrimitive || type.IsEnum))
			{
				return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
			}
			return value;
		}
	}
}
