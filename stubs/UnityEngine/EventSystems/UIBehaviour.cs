// Stand-in for the Unity engine: UnityEngine.EventSystems.UIBehaviour, the base of the UI components - a MonoBehaviour
// whose engine messages are protected virtual methods.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
