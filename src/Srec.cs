using System;
using System.IO;
using System.Linq;
using torneTec.EIF.Dataobject.Definitions.Memory;

namespace torneTec.EIF.Tools
{
    using Container = torneTec.EIF.Container.Container;

    /// <summary>
    /// Reads Motorola S-records and writes the data of S1, S2 and S3 records into memory.
    /// </summary>
    static class Srec
    {
        /// <summary>
        /// Imports the records of a stream into an area of the handle's IMemory; blank lines are
        /// skipped, and a line that is not a valid S-record throws a FormatException.
        /// </summary>
        public static void Import(Container handle, StreamReader f, string area, Container flags)
        {
            string line;
            while ((line = f.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                // S1, S2 and S3 carry a 2, 3 and 4 byte address; the other types carry no data.
                int addressLength = line.Length > 1 && line[1] >= '1' && line[1] <= '3' ? line[1] - '0' + 1 : 0;
                // Count byte, address, data and checksum.
                byte[] bytes = line.Length >= 4 && line.Length % 2 == 0 && line[0] == 'S' &&
                    line.Skip(1).All(Uri.IsHexDigit) ? Convert.FromHexString(line.Substring(2)) : null;
                if (bytes == null || bytes[0] != bytes.Length - 1 || bytes.Length < addressLength + 2 ||
                    (byte)~bytes[..^1].Sum(b => b) != bytes[^1])
                {
                    throw new FormatException($"Not a valid S-record: '{line}'");
                }
                if (addressLength > 0)
                {
                    uint address = bytes.Skip(1).Take(addressLength).Aggregate(0u, (a, b) => a << 8 | b);
                    byte[] data = bytes[(1 + addressLength)..^1];
                    handle.Get<IMemory>()?.Write(area, address, data, flags);
                }
            }
        }
    }
}
