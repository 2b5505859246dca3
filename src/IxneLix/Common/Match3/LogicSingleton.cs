/*
 * Gives each type T one lazily created shared instance, plus empty virtual hooks for init,
 * per-update and release logic.
 */
namespace IxneLix.Common.Match3
{
    public class LogicSingleton<T> where T : class, new()
    {
        private static T m_Instance = null;

        public static T GetInstance()
        {
            if (null == m_Instance)
            {
                // Created on the first GetInstance call and never reset afterwards.
                m_Instance = new T();
            }

            return m_Instance;
        }

        public virtual void InitLogic()
        {
        }

        public virtual void UpdateLogic()
        {
        }

        public virtual void ReleaseLogic()
        {
        }
    }
}
