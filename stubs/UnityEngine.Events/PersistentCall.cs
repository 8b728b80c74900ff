// Stand-in for the inspector wiring of Unity's UnityEvent (its persistent calls): one target method
// with fixed arguments, as a scene stores it. Instantiate copies the list field by field, pointing
// Target and Args at the copy when they are inside the copied hierarchy.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object Target;
        public string MethodName;
        // Fixed arguments; empty means the event's own arguments are passed.
        public object[] Args;
    }
}
