// Stand-in for the host framework's location: a file path.
using System.IO;

namespace torneTec.EIF.Location
{
    public class Location
    {
        private readonly string path;

        public Location(string path)
        {
            this.path = path;
        }

        public string GetLocation()
        {
            return path;
        }

        public StreamReader OpenStream(FileMode mode)
        {
            try
            {
                return new StreamReader(new FileStream(path, mode, FileAccess.Read));
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
