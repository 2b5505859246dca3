/*
 * Computes a running CRC-32: update folds each byte into m_Crc through a 256-entry table built
 * once, and getValue reads the inverted result.
 */
namespace Common_Base
{
    /// <summary>CRC-32 (IEEE 802.3) over the bytes given to update.</summary>
    public class CRC32
    {
        private static readonly uint[] s_Table = CreateTable();
        private uint m_Crc = 0xFFFFFFFF;

        private static uint[] CreateTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }

        public void update(byte[] buffer)
        {
            foreach (byte b in buffer)
                m_Crc = s_Table[(m_Crc ^ b) & 0xFF] ^ (m_Crc >> 8);
        }

        public uint getValue()
        {
            // Inverting on read leaves m_Crc unchanged, so further update calls extend the same
            // checksum.
            return m_Crc ^ 0xFFFFFFFF;
        }

        public void reset()
        {
            m_Crc = 0xFFFFFFFF;
        }
    }
}
