using UnityEngine;

namespace IxneLix.Common.Utility
{
    /// <summary>
    /// One component per type: GetInstance/instance find it in the scene or create it on a DontDestroyOnLoad object.
    /// OnInit runs once (on creation, or in Start for an object placed in a scene); OnUpdate runs every frame.
    /// </summary>
    public abstract class MonoBehaviourSingle<T> : MonoBehaviour where T : MonoBehaviourSingle<T>
    {
        private static T s_Instance;
        private bool m_Inited;
        protected Transform tran;

        public static T instance
        {
            get { return GetInstance(); }
        }

        public static T GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>();
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }
                s_Instance.InitOnce();
            }
            return s_Instance;
        }

        private void InitOnce()
        {
            if (m_Inited)
                return;
            m_Inited = true;
            tran = transform;
            OnInit();
        }

        protected virtual void Start()
        {
            if (s_Instance == null)
                s_Instance = (T)this;
            InitOnce();
        }

        protected virtual void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance == this)
                s_Instance = null;
        }

        protected virtual void OnInit()
        {
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }

        public virtual void Clear()
        {
        }

        public virtual void OnReConnect()
        {
        }
    }
}
