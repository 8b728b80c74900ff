// Stand-in for Unity's UnityEngine.Events.UnityEventBase: the persistent calls a scene wires
// (AddPersistentListener is the stand-in's own way of wiring them) and their invocation by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName, params object[] args)
        {
            persistentCalls.Add(new PersistentCall { Target = target, MethodName = methodName, Args = args });
        }

        // Calls every persistent call whose target is alive, like Unity does whether or not its
        // object is active.
        protected void InvokePersistentCalls(object[] eventArgs)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.Target == null)
                    continue;
                bool ownArgs = call.Args != null && call.Args.Length > 0;
                object[] args = ownArgs ? call.Args : eventArgs;
                MethodInfo method = FindMethod(call.Target.GetType(), call.MethodName, args);
                // A handler without parameters may listen to an event that has one.
                if (method == null && !ownArgs && args.Length > 0)
                {
                    args = new object[0];
                    method = FindMethod(call.Target.GetType(), call.MethodName, args);
                }
                if (method == null)
                    throw new MissingMethodException(call.Target.GetType().Name, call.MethodName);
                try
                {
                    method.Invoke(call.Target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        // An instance method of that name and argument count, public or not, from the most derived
        // type upward; one whose parameter types take the arguments is preferred.
        static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            MethodInfo byCount = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length)
                        continue;
                    if (Accepts(ps, args))
                        return m;
                    if (byCount == null)
                        byCount = m;
                }
            }
            return byCount;
        }

        static bool Accepts(ParameterInfo[] ps, object[] args)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }
    }
}
