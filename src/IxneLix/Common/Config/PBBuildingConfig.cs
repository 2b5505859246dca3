/*
 * Holds one building configuration record as a protobuf-net contract under tags 1 to 9: two ids, a
 * string area id, three flags, a build time, an EBuildingClickType and an appearance configuration
 * id. The class has no logic beyond property access and ToString, and values are kept exactly as
 * they were set or read.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBBuildingConfig {
        private int _id;
        /// <summary>
        /// areaId is a string while the other ids are ints, so it defaults to null rather than 0
        /// and prints as empty text when unset.
        /// </summary>
        private string _areaId;
        private int _stepId;
        /// <summary>
        /// The three flags default to false and are stored independently. Nothing here ties
        /// has_appearance to appearance_config_id.
        /// </summary>
        private bool _is_multiple;
        private bool _is_spendtime;
        private bool _has_appearance;
        /// <summary>
        /// A plain int with no unit or range check here, and 0 when it is not set.
        /// </summary>
        private int _build_time;
        private EBuildingClickType _build_clicktype;
        private int _appearance_config_id;

        public PBBuildingConfig() {
        }

        [ProtoMember(1)]
        public int id {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2)]
        public string areaId {
            get { return _areaId; }
            set { _areaId = value; }
        }

        [ProtoMember(3)]
        public int stepId {
            get { return _stepId; }
            set { _stepId = value; }
        }

        [ProtoMember(4)]
        public bool is_multiple {
            get { return _is_multiple; }
            set { _is_multiple = value; }
        }

        [ProtoMember(5)]
        public bool is_spendtime {
            get { return _is_spendtime; }
            set { _is_spendtime = value; }
        }

        [ProtoMember(6)]
        public bool has_appearance {
            get { return _has_appearance; }
            set { _has_appearance = value; }
        }

        [ProtoMember(7)]
        public int build_time {
            get { return _build_time; }
            set { _build_time = value; }
        }

        [ProtoMember(8)]
        public EBuildingClickType build_clicktype {
            get { return _build_clicktype; }
            set { _build_clicktype = value; }
        }

        [ProtoMember(9)]
        public int appearance_config_id {
            get { return _appearance_config_id; }
            set { _appearance_config_id = value; }
        }


        /// <summary>
        /// Prints every field in tag order. Bools print as True or False, and the enum prints by
        /// its member name, or by its number if the value has no defined name.
        /// </summary>
        override public string ToString() {
            return string.Format("[PBBuildingConfig]{{id:{0}, areaId:{1}, stepId:{2}, is_multiple:{3}, is_spendtime:{4}, has_appearance:{5}, build_time:{6}, build_clicktype:{7}, appearance_config_id:{8}}}", id, areaId, stepId, is_multiple, is_spendtime, has_appearance, build_time, build_clicktype, appearance_config_id);
        }
    }
}
