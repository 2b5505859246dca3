/*
 * Holds a single static level list reference, which starts out null.
 */
using UnityEngine;
using XNode;
using IxneLix.Common.Config;
using IxneLix.Common.Match3;

namespace IxneLix.Common.Match3
{
    public class DataManager2
    {
		public static PBLevelListDetail rootList = null;
	}
}
