/*
 * Behaviour-tree variable holding a GameObject, assignable straight from one through the implicit
 * conversion; as text it shows the object's MapElement id, or "0" when there is no object or no
 * MapElement.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime {
    [System.Serializable]
    public class SharedElement : SharedVariable<GameObject>
    {
        public static implicit operator SharedElement(GameObject value) { return new SharedElement { mValue = value }; }
        public override string ToString()
        {
            if (mValue != null)
            {
                var mask = mValue.GetComponent<MapElement>();
                if (mask != null)
                    return mask.id.ToString();
            }

            return "0";
        }
    }
}
