// Stand-in for UnityEngine.EventSystems: UIBehaviour base, and the event data whose input module reads
// the pointer from Input.mousePosition.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class BaseInput : UIBehaviour
    {
        public virtual Vector2 mousePosition => Input.mousePosition;
    }

    public class BaseInputModule : UIBehaviour
    {
        private BaseInput m_Input;

        // The BaseInput on the module's object, added when missing.
        public BaseInput input
        {
            get
            {
                if (m_Input == null)
                    m_Input = GetComponent<BaseInput>() ?? gameObject.AddComponent<BaseInput>();
                return m_Input;
            }
        }
    }

    public class BaseEventData
    {
        public BaseInputModule currentInputModule { get; }

        public BaseEventData(BaseInputModule module)
        {
            currentInputModule = module;
        }

        // Uses the scene's active BaseInputModule, or makes one on a new "EventSystem" object.
        public BaseEventData()
        {
            currentInputModule = Object.FindObjectOfType<BaseInputModule>()
                ?? new GameObject("EventSystem").AddComponent<BaseInputModule>();
        }
    }
}
