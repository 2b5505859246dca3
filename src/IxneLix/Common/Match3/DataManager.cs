/*
 * Holds one shared static level list that any code can reach.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Match3
{
    public class DataManager
    {
       public static PBLevelListDetail rootList;
    }
}
