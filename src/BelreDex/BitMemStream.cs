using System;
using System.IO;
using System.Net;
using ProtoBuf;

namespace BelreDex
{
	/// <summary>
	/// One message of the socket protocol. Serial writes or reads by the stream's direction, so one call sequence both
	/// writes and reads a message: numbers as 4 bytes in network order (as the frame length), and a MemoryStream or a
	/// protobuf message as the rest of the frame. FixMsg puts the content length into the header, after which Buffer()
	/// holds the whole frame, Length() + 4 bytes.
	/// </summary>
	public class BitMemStream : MemStream, IStream
	{
		public BitMemStream() : base(false)
		{
		}

		public BitMemStream(bool isReading) : base(isReading)
		{
		}

		public void FixMsg()
		{
			byte[] len = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)Length()));
			Array.Copy(len, 0, m_Buffer, 0, HEADER_SIZE);
		}

		public void Serial(ref int value)
		{
			if (IsReading)
			{
				value = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(m_Buffer, ReadBytes(4)));
			}
			else
			{
				WriteBytes(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)), 0, 4);
			}
		}

		public void Serial(ref uint value)
		{
			int v = (int)value;
			Serial(ref v);
			value = (uint)v;
		}

		public void Serial(ref MemoryStream stream)
		{
			if (IsReading)
			{
				if (stream == null)
				{
					stream = new MemoryStream();
				}
				int count = m_End - m_Pos;
				stream.Write(m_Buffer, ReadBytes(count), count);
			}
			else
			{
				byte[] data = stream.ToArray();
				WriteBytes(data, 0, data.Length);
			}
		}

		public T ReadPB<T>()
		{
			int count = m_End - m_Pos;
			return Serializer.Deserialize<T>(new MemoryStream(m_Buffer, ReadBytes(count), count));
		}

		public void WirtePB<T>(T pb)
		{
			MemoryStream stream = new MemoryStream();
			Serializer.Serialize(stream, pb);
			Serial(ref stream);
		}
	}
}
