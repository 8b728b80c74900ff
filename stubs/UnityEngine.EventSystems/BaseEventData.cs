// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData: what every UI event carries.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        // There is one event system and one input module here, so the argument is not kept.
        public BaseEventData(EventSystem eventSystem)
        {
        }

        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }
}
