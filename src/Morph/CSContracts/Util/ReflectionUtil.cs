using System;
using System.Linq;
using System.Reflection;

namespace Morph.CSContracts.Util {
    internal static class ReflectionUtil {
        /// <summary>
        /// Calls the public or non-public instance method whose parameters fit the arguments (null: none).
        /// </summary>
        public static object InvokeInstanceMethod(object target, string methodName, object[] args) {
            Type[] types = args == null ? Type.EmptyTypes : args.Select(x => x.GetType()).ToArray();
            return target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null)
                .Invoke(target, args);
        }
    }
}
