/*
 * Describes one appearance entry as a protobuf-net contract, holding an id, a prefab, an icon, a
 * cost and a name under tags 1 to 5, and prints all five on one line through ToString.
 */
using ProtoBuf;

namespace IxneLix.Common.Config {
    [ProtoContract]
    public class PBBuildingAppearance {
        private int _appearance_id;
        private string _prefab;
        private string _icon;
        /// <summary>
        /// Stored as a float, so ToString formats it with the current culture. For example, 1.5 may
        /// print as "1,5" where the comma is the decimal separator.
        /// </summary>
        private float _cost;
        private string _name;

        public PBBuildingAppearance() {
        }

        [ProtoMember(1)]
        public int appearance_id {
            get { return _appearance_id; }
            set { _appearance_id = value; }
        }

        [ProtoMember(2)]
        public string prefab {
            get { return _prefab; }
            set { _prefab = value; }
        }

        [ProtoMember(3)]
        public string icon {
            get { return _icon; }
            set { _icon = value; }
        }

        [ProtoMember(4)]
        public float cost {
            get { return _cost; }
            set { _cost = value; }
        }

        [ProtoMember(5)]
        public string name {
            get { return _name; }
            set { _name = value; }
        }


        override public string ToString() {
            // Unset strings print as nothing, so a default instance shows "prefab:, icon:," with
            // cost:0 and appearance_id:0.
            return string.Format("[PBBuildingAppearance]{{appearance_id:{0}, prefab:{1}, icon:{2}, cost:{3}, name:{4}}}", appearance_id, prefab, icon, cost, name);
        }
    }
}
