/*
 * Declares an empty class with only a parameterless constructor and no other members.
 */
using UnityEngine;
using IxneLix.Common.Config;

namespace DefaultNamespace
{
    public class XmlFormat
    {
        public XmlFormat()
        {
        }
    }
}
