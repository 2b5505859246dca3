/*
 * Defines the character record: an id with prefab, ai_asset, display text and resident_ strings,
 * plus a list of start_pos strings. It can be serialized by protobuf-net under numbered tags and
 * by XmlSerializer as attributes and repeated elements. ToString prints every member for
 * debugging, and a private helper flattens start_pos into bracketed text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Aniland.MetaGame;
using IxneLix;
using IxneLix.Common.Resource;
using IxneLix.MetaGame;
using IxneLix.Common.Config;

namespace IxneLix.Common.Config
{
    // PBCharacter
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBCharacter")]
    public class PBCharacter {

        /// <summary>
        /// The string members start null and stay null when the source data leaves them out; only
        /// start_pos is created up front.
        /// </summary>
        private int _id;
        private string _prefab;
        private string _ai_asset;
        private string _name;
        private string _head_prefab;
        private string _name_bg;
        private string _resident_select;
        private string _resident_head;
        private string _resident_skill;
        private string _title;
        private string _intro;
        private string _skillintro;
        /// <summary>
        /// Created empty so that start_pos can be read and printed on a new instance. The setter
        /// replaces the whole list rather than merging into it.
        /// </summary>
        private System.Collections.Generic.List<string> _start_pos = new System.Collections.Generic.List<string>();
        


        /// <summary>
        /// A public parameterless constructor lets XmlSerializer and protobuf-net build the object
        /// before they set its members.
        /// </summary>
        public PBCharacter()
        {
        }

        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlAttributeAttribute("prefab")]
        public string prefab
        {
            get { return _prefab; }
            set { _prefab = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        [System.Xml.Serialization.XmlAttributeAttribute("ai_asset")]
        public string ai_asset
        {
            get { return _ai_asset; }
            set { _ai_asset = value; }
        }

        /// <summary>
        /// start_pos takes tag 4 even though its field is declared last, because wire tags decide
        /// the protobuf layout, not field order. XmlElement writes one start_pos element for each
        /// entry, with no wrapper.
        /// </summary>
        [ProtoBuf.ProtoMember(4)]
        [System.Xml.Serialization.XmlElementAttribute("start_pos")]
        public System.Collections.Generic.List<string> start_pos
        {
            get { return _start_pos; }
            set { _start_pos = value; }
        }

        /// <summary>
        /// name is tag 5, after start_pos, so tag order differs from the private field order above.
        /// Renumbering would break reading of data written with the current tags.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [ProtoBuf.ProtoMember(6)]
        [System.Xml.Serialization.XmlAttributeAttribute("head_prefab")]
        public string head_prefab
        {
            get { return _head_prefab; }
            set { _head_prefab = value; }
        }

        [ProtoBuf.ProtoMember(7)]
        [System.Xml.Serialization.XmlAttributeAttribute("name_bg")]
        public string name_bg
        {
            get { return _name_bg; }
            set { _name_bg = value; }
        }

        [ProtoBuf.ProtoMember(8)]
        [System.Xml.Serialization.XmlAttributeAttribute("resident_select")]
        public string resident_select
        {
            get { return _resident_select; }
            set { _resident_select = value; }
        }

        [ProtoBuf.ProtoMember(9)]
        [System.Xml.Serialization.XmlAttributeAttribute("resident_head")]
        public string resident_head
        {
            get { return _resident_head; }
            set { _resident_head = value; }
        }

        [ProtoBuf.ProtoMember(10)]
        [System.Xml.Serialization.XmlAttributeAttribute("resident_skill")]
        public string resident_skill
        {
            get { return _resident_skill; }
            set { _resident_skill = value; }
        }

        [ProtoBuf.ProtoMember(11)]
        [System.Xml.Serialization.XmlAttributeAttribute("title")]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        [ProtoBuf.ProtoMember(12)]
        [System.Xml.Serialization.XmlAttributeAttribute("intro")]
        public string intro
        {
            get { return _intro; }
            set { _intro = value; }
        }

        [ProtoBuf.ProtoMember(13)]
        [System.Xml.Serialization.XmlAttributeAttribute("skillintro")]
        public string skillintro
        {
            get { return _skillintro; }
            set { _skillintro = value; }
        }
        

        public override string ToString()
        {
            // Members print in tag order, with start_pos fourth. A start_pos holding a and b
            // renders as start_pos:[a, b], and null strings print as empty text.
            return string.Format("[PBCharacter]" + "{{id:{0}, prefab:{1}, ai_asset:{2}, start_pos:{3}, name:{4}, head_prefab:{5}, name_bg:{6}, resident_select:{7}, resident_head:{8}, resident_skill:{9}, title:{10}, intro:{11}, skillintro:{12}" + "}}", id, prefab, ai_asset, list2string(start_pos), name, head_prefab, name_bg, resident_select, resident_head, resident_skill, title, intro, skillintro);
        }

        /// <summary>
        /// Converts each entry with {0}, so a null entry prints as nothing and [x, null] renders as
        /// [x, ]. An empty list gives [], and a null list fails at list.Count.
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            var count = list.Count;
            var sa = new string[count];
            for (int n = 0; n < count; ++n)
            {
                sa[n] = string.Format("{0}", list[n]);
            }
            return "[" + string.Join(", ", sa) + "]";
        }
    }
}
