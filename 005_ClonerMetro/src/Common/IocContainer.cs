using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ClonerMetro.Common
{
	/// <summary>
	/// Maps an interface to a class and builds it through its first public constructor, resolving
	/// each parameter recursively.
	/// </summary>
	public class IocContainer
	{
		private readonly Dictionary<Type, Type> _dependencyMap = new Dictionary<Type, Type>();
		
		public T Resolve<T>()
		{
			return (T) Resolve(typeof (T));
		}
		
		public void Register<TFrom, TTo>()
		{
			// Registering the same source type twice throws, as Dictionary.Add rejects duplicate
			// keys.
			_dependencyMap.Add(typeof(TFrom), typeof(TTo));			
		}
		
		private object Resolve(Type type)
		{
			// Look up in the dependency map to get the concrete type to resolve
			Type resolvedType = LookUpDependency(type);
			
			// Get constructor info about the type, then get parameter infos
			ConstructorInfo constructorInfo = resolvedType.GetConstructors().First();
			ParameterInfo[] constructorParameterInfos = constructorInfo.GetParameters();
			
			// This is where the actual instance of the concrete type will be kept
			object instance;
			
			// If the type has no constructor parameters, which is the easiest scenario because C# will
			// initialize all it's fields to the default value like zero or null then we just create an
			// instance from the Activator
			if (!constructorParameterInfos.Any()) 
			{
				instance = Activator.CreateInstance(resolvedType);
			}
			
			// Otherwise, we recrusively resolve and build all constructor parameters
			else
			{
			    instance = constructorInfo.Invoke(ResolveParameters(constructorParameterInfos).ToArray());						
			}
			
			// We will get the initialize method, which is the method "" in C#
			var initializeMethod = resolvedType.GetMethod(string.Empty);
						
			// Get its parameter infos, if the type has such a method
			var initializeMethodParameterInfos = initializeMethod != null ? initializeMethod.GetParameters() : new ParameterInfo[0];
			
			// Then go recursive build/resolve the parameters if any
			if (initializeMethod != null)
			{
				initializeMethod.Invoke(instance, ResolveParameters(initializeMethodParameterInfos).ToArray());
			}
			return instance;
		}

		private Type LookUpDependency(Type type)
		{
			// An unregistered type throws KeyNotFoundException, and so does an unregistered
			// constructor parameter type.
			return _dependencyMap[type];
		}
		
		/// <summary>
		/// Recursively descend and build up the object graph.
		/// </summary>
		/// <param name="parameters">Parameters to resolve.</param>
		/// <returns>Resolved parameter values.</returns>
		private IEnumerable<object> ResolveParameters(IEnumerable<ParameterInfo> parameters)
		{
			return parameters.Select(p => Resolve(p.ParameterType)).ToList();
		}
	}
}
