// Stand-in for the online backup service: finds the handler method that serves an operation. A handler
// is a plain class whose public methods have the same name, parameter types and return type as the
// operation on the proxy or contract (out parameters included); the dispatchers call it by reflection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ServiceStandIn.Soap
{
    public sealed class OperationHandlers
    {
        private readonly List<object> _handlers;
        private readonly ConcurrentDictionary<MethodInfo, Tuple<object, MethodInfo>> _cache =
            new ConcurrentDictionary<MethodInfo, Tuple<object, MethodInfo>>();

        public OperationHandlers(IEnumerable<object> handlers)
        {
            _handlers = handlers.ToList();
        }

        public bool TryFind(MethodInfo operation, out object target, out MethodInfo method)
        {
            var found = _cache.GetOrAdd(operation, Find);
            target = found?.Item1;
            method = found?.Item2;
            return found != null;
        }

        private Tuple<object, MethodInfo> Find(MethodInfo operation)
        {
            var opParams = operation.GetParameters().Select(p => p.ParameterType).ToArray();
            foreach (var handler in _handlers)
            {
                var m = handler.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(c => c.Name == operation.Name
                                         && c.ReturnType == operation.ReturnType
                                         && c.GetParameters().Select(p => p.ParameterType).SequenceEqual(opParams));
                if (m != null)
                    return Tuple.Create(handler, m);
            }
            return null;
        }

        /// <summary>Calls the handler; an exception it throws comes out unwrapped.</summary>
        public static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
