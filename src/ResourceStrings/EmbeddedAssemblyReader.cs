// Stand-in for the reader of the program's embedded resource assembly. Its encoding is hidden from
// readers of this source and is not decoded here: Read throws. Program.Initialize, which would
// call it, stays uncalled.
namespace ResourceStrings
{
    using System;
    using System.IO;

    internal static class EmbeddedAssemblyReader
    {
        internal static byte[] Read(long key, Stream stream)
        {
            throw new NotSupportedException("The embedded assembly's encoding is not part of this source.");
        }
    }
}
