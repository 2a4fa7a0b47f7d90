// Stand-in for the lzip zip plug-in (not its code): decompress_File unpacks a zip archive into a folder with
// System.IO.Compression, overwriting files that are there.
using System.IO;
using System.IO.Compression;

public static class lzip
{
    /// <summary>Unpacks zipArchive into outPath (made if missing); 1 when done, -1 when the archive can't be read.</summary>
    public static int decompress_File(string zipArchive, string outPath)
    {
        try
        {
            Directory.CreateDirectory(outPath);
            ZipFile.ExtractToDirectory(zipArchive, outPath, true);
            return 1;
        }
        catch (IOException)
        {
            return -1;
        }
        catch (InvalidDataException)
        {
            return -1;
        }
    }
}
