/*
 * Computes a CRC-32 over bytes appended in any number of pieces, so data read chunk by chunk gets
 * the same value as the whole; a 256-entry table, built once, turns each byte into one lookup.
 */
namespace VALSAFEN.Client.Core.Upload
{
    /// <summary>CRC-32 (IEEE 802.3), fed in pieces; the service checks uploaded data with it.</summary>
    public sealed class Crc32
    {
        private static readonly uint[] Table = MakeTable();
        /// <summary>
        /// The register starts at all ones and Value flips every bit, as CRC-32 requires, so with
        /// nothing appended Value is 0.
        /// </summary>
        private uint crc = 0xFFFFFFFF;

        public void Append(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
                crc = Table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
        }

        public int Value => unchecked((int)(crc ^ 0xFFFFFFFF));

        private static uint[] MakeTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }
    }
}
