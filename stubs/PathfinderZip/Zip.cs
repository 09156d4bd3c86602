// Stand-in for the zip API of the Pathfinder libraries (Microcare/Obvetec.Pathfinder.Compression.Zip):
// thin wrappers over SharpZipLib (NuGet), whose API those namespaces carry.
using System.IO;
using Z = ICSharpCode.SharpZipLib.Zip;
namespace Microcare.Pathfinder.Compression.Zip
{
    public class ZipEntry : Z.ZipEntry { public ZipEntry(string name) : base(name) { } internal ZipEntry(Z.ZipEntry e) : base(e) { } }
    public class ZipOutputStream : Z.ZipOutputStream { public ZipOutputStream(Stream s) : base(s) { } }
    public class ZipInputStream : Z.ZipInputStream
    {
        public ZipInputStream(Stream s) : base(s) { }
        public new ZipEntry GetNextEntry() { var e = base.GetNextEntry(); return e == null ? null : new ZipEntry(e); }
    }
}
namespace Obvetec.Pathfinder.Compression.Zip
{
    public class ZipEntry : Z.ZipEntry { public ZipEntry(string name) : base(name) { } internal ZipEntry(Z.ZipEntry e) : base(e) { } }
    public class ZipOutputStream : Z.ZipOutputStream { public ZipOutputStream(Stream s) : base(s) { } }
    public class ZipInputStream : Z.ZipInputStream
    {
        public ZipInputStream(Stream s) : base(s) { }
        public new ZipEntry GetNextEntry() { var e = base.GetNextEntry(); return e == null ? null : new ZipEntry(e); }
    }
}
