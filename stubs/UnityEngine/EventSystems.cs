// Stand-in for the engine's UnityEngine.EventSystems components (EventSystem and its input modules) as plain components.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
    public abstract class BaseInputModule : Behaviour { }
    public class StandaloneInputModule : BaseInputModule { }
    public class TouchInputModule : BaseInputModule { }
}
