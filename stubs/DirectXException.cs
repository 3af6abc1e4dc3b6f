// Stand-in for Managed DirectX: DirectXException, which every loader throws for a missing or
// unreadable file, and GraphicsStream, a stream over locked memory.
using System;
using System.IO;

namespace Microsoft.DirectX
{
    public class DirectXException : Exception
    {
        public DirectXException(string errorString, string message) : base(message)
        {
            ErrorString = errorString;
        }

        public string ErrorString { get; }

        internal static T Load<T>(string file, Func<T> load)
        {
            if (!File.Exists(file))
                throw new DirectXException("D3DERR_NOTFOUND", "Could not find file '" + file + "'.");
            try
            {
                return load();
            }
            catch (Exception e)
            {
                throw new DirectXException("D3DXERR_INVALIDDATA", "Could not read '" + file + "': " + e.Message);
            }
        }
    }

    public class GraphicsStream : MemoryStream
    {
        internal GraphicsStream(byte[] memory) : base(memory) { }

        public void Write(byte[] value)
        {
            Write(value, 0, value.Length);
        }
    }
}
