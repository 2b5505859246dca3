/*
 * protobuf-net records for character templates. A template holds an id, an actor element type,
 * asset name strings for bone, animator, mesh and material, an attach offset and display name and
 * description. It also holds a stick-bone value, a duration, drict and an fsm_id. Tag numbers do
 * not follow declaration order, and no member uses tag 4 or 11; the wire tag alone decides which
 * member a stored value fills.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
	[ProtoContract()]
	public class ConfPlayerTemplete
	{
		
		private int _id;
		[ProtoMember(1)]
		public int id {
			get { return _id; }
			set { _id = value; }
		}

		private EActorElementType _actorType;
		/// <summary>
		/// Declared second but carries tag 5, so moving this declaration does not change serialized
		/// data.
		/// </summary>
		[ProtoMember(5)]
		public EActorElementType actorType {
			get { return _actorType; }
			set { _actorType = value; }
		}

		private string _actorbone;
		[ProtoMember(2)]
		public string actorbone {
			get { return _actorbone; }
			set { _actorbone = value; }
		}
		
		private string _animcontr;
		[ProtoMember(3)]
		public string animcontr {
			get { return _animcontr; }
			set { _animcontr = value; }
		}
		
		private string _actormesh;
		[ProtoMember(6)]
		public string actormesh {
			get { return _actormesh; }
			set { _actormesh = value; }
		}

		private string _actormat;
		[ProtoMember(7)]
		public string actormat {
			get { return _actormat; }
			set { _actormat = value; }
		}
		
		/// <summary>
		/// A nested message that stays null when the data has none, so readers must expect a
		/// missing offset.
		/// </summary>
		private AttachOffset _offset;
		[ProtoMember(8)]
		public AttachOffset offset {
			get { return _offset; }
			set { _offset = value; }
		}
		
		private string _name;
		[ProtoMember(9)]
		public string name {
			get { return _name; }
			set { _name = value; }
		}
		
		private string _desc;
		[ProtoMember(10)]
		public string desc {
			get { return _desc; }
			set { _desc = value; }
		}
		
		private EStickBone _boneinfor;
		[ProtoMember(12)]
		public EStickBone boneinfor {
			get { return _boneinfor; }
			set { _boneinfor = value; }
		}
		
		private float _duration;
		[ProtoMember(13)]
		public float duration {
			get { return _duration; }
			set { _duration = value; }
		}
		
		private float _drict;
		[ProtoMember(14)]
		public float drict {
			get { return _drict; }
			set { _drict = value; }
		}

		private int _fsm_id;
		[ProtoMember(15)]
		public int fsm_id {
			get { return _fsm_id; }
			set { _fsm_id = value; }
		}

        /// <summary>
        /// Formats all thirteen members in declaration order; a null offset prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[ConfPlayerTemplete]{{id:{0}, actorType:{1}, actorbone:{2}, animcontr:{3}, actormesh:{4}, actormat:{5}, offset:{6}, name:{7}, desc:{8}, boneinfor:{9}, duration:{10}, drict:{11}, fsm_id:{12}}}", id, actorType, actorbone, animcontr, actormesh, actormat, offset, name, desc, boneinfor, duration, drict, fsm_id );
        }
    }


	/// <summary>
	/// A plain x, y, z float triple with tags 1 to 3; it has no conversion to a Unity Vector3 here.
	/// </summary>
	[ProtoContract()]
	public class AttachOffset
	{
		
		private float _x;
		[ProtoMember(1)]
		public float x {
			get { return _x; }
			set { _x = value; }
		}
		
		private float _y;
		[ProtoMember(2)]
		public float y {
			get { return _y; }
			set { _y = value; }
		}
		
		private float _z;
		[ProtoMember(3)]
		public float z {
			get { return _z; }
			set { _z = value; }
		}

        public override string ToString()
        {
            // Floats print in the current culture's format.
            return string.Format("[AttachOffset]{{x:{0}, y:{1}, z:{2}}}", x, y, z);
        }
    }

}
