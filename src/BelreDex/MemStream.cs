using System;
using System.IO;

namespace BelreDex
{
	/// <summary>
	/// A growable byte buffer that is either being written or being read. The first four bytes of the buffer are kept
	/// free for the frame length (see BitMemStream.FixMsg); the content follows them.
	/// </summary>
	public class MemStream
	{
		protected const int HEADER_SIZE = 4;

		protected byte[] m_Buffer = new byte[256];

		// next byte to read or write
		protected int m_Pos = HEADER_SIZE;

		// end of the content
		protected int m_End = HEADER_SIZE;

		private bool m_IsReading;

		public MemStream(bool isReading)
		{
			m_IsReading = isReading;
		}

		public bool IsReading
		{
			get { return m_IsReading; }
		}

		// 读写切换: reading starts at the beginning of what was written, writing goes on at its end
		public void Invert()
		{
			m_IsReading = !m_IsReading;
			m_Pos = m_IsReading ? HEADER_SIZE : m_End;
		}

		public void Reset()
		{
			m_Pos = HEADER_SIZE;
			m_End = HEADER_SIZE;
		}

		// the whole buffer: four header bytes, then the content
		public byte[] Buffer()
		{
			return m_Buffer;
		}

		// length of the content, without the header
		public long Length()
		{
			return m_End - HEADER_SIZE;
		}

		// replaces the content with count bytes of data, to be read from the start
		public void LoadBytes(byte[] data, int offset, int count)
		{
			Reset();
			WriteBytes(data, offset, count);
			m_Pos = HEADER_SIZE;
		}

		protected void WriteBytes(byte[] data, int offset, int count)
		{
			if (m_Pos + count > m_Buffer.Length)
			{
				Array.Resize(ref m_Buffer, Math.Max(m_Buffer.Length * 2, m_Pos + count));
			}
			Array.Copy(data, offset, m_Buffer, m_Pos, count);
			m_Pos += count;
			if (m_Pos > m_End)
			{
				m_End = m_Pos;
			}
		}

		// position of count bytes to read, moving past them
		protected int ReadBytes(int count)
		{
			if (m_Pos + count > m_End)
			{
				throw new EndOfStreamException();
			}
			int pos = m_Pos;
			m_Pos += count;
			return pos;
		}
	}
}
