/*
 * An attachment asked for before the actor's model was there: kept by CK_ActorInstance and made when the model comes
 * (ResetAttach).
 */
using UnityEngine;

namespace IxneLix.Common.Resource
{
    public class WaitProcessObjectData
    {
        public Transform m_ObjTran;
        public string m_PointName;
        public bool m_IsFollow;
        public int m_PointIndex;
        public Vector3 m_Offset;
        public EInstanceType m_type;

        public WaitProcessObjectData(Transform objTran, string pointName, bool isFollow, int pointIndex, Vector3 offset, EInstanceType type)
        {
            m_ObjTran = objTran;
            m_PointName = pointName;
            m_IsFollow = isFollow;
            m_PointIndex = pointIndex;
            m_Offset = offset;
            m_type = type;
        }
    }
}
