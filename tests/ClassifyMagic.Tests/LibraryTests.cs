/*
 * Unit tests for the shared helpers: the encrypted text store, Deflate and Base64 decoding, the
 * machine key, bounded random numbers, struct marshalling and the cached value. Each test works on
 * fresh temporary folders or in-memory data, so no test depends on another's files.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

public class LibraryTests
{
    /// <summary>
    /// Sequential layout keeps First before Second, so each Pair reads as two consecutive four-byte
    /// ints.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct Pair
    {
        public int First;
        public int Second;
    }

    /// <summary>
    /// A new GUID-named folder per call keeps each test's files apart, so copies and existence
    /// checks start from nothing.
    /// </summary>
    private static string TempFile(string name)
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, name);
    }

    [Fact]
    public void FileTextStoreKeepsTextEncryptedUnderItsName()
    {
        var path = TempFile("notes.dat");
        var text = "tariff 8471300000 laptop\nsecond line";
        FileTextStore.WriteFileText(path, text);
        Assert.Equal(text, FileTextStore.ReadFileText(path));
        Assert.NotEqual(Encoding.UTF8.GetBytes(text), File.ReadAllBytes(path));

        // A byte-for-byte copy under another name fails to read, so the stored text is bound to
        // its file name.
        var renamed = Path.Combine(Path.GetDirectoryName(path), "other.dat");
        File.Copy(path, renamed);
        Assert.Throws<Exception>(() => FileTextStore.ReadFileText(renamed));

        var missing = TempFile("missing.dat");
        // Reading a file that doesn't exist throws an Exception whose message contains the path.
        Assert.Contains(missing, Assert.Throws<Exception>(() => FileTextStore.ReadFileText(missing)).Message);
    }

    [Fact]
    public void DeflateDecodeBase64ReturnsLongTextWhole()
    {
        // The numbers 0 to 4999, each followed by a space, make 23,890 characters, so the test
        // checks that a long text comes back whole.
        var text = string.Concat(Enumerable.Range(0, 5000).Select(i => i + " "));
        var compressed = new MemoryStream();
        // Disposing the DeflateStream writes the final block, and MemoryStream.ToArray still works
        // after the stream is closed.
        using (var deflate = new DeflateStream(compressed, CompressionMode.Compress))
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            deflate.Write(bytes, 0, bytes.Length);
        }
        Assert.Equal(text, FileTextStore.DeflateDecodeBase64(Convert.ToBase64String(compressed.ToArray())));
    }

    [Fact]
    public void MachineKeyIsStableHex()
    {
        var key = HardwareId.GetMachineKey();
        Assert.Matches("^[0-9A-F]{64}$", key);
        // A second call must give the same key, so it can't vary between calls.
        Assert.Equal(key, HardwareId.GetMachineKey());
    }

    [Fact]
    public void RandomNumbersStayWithinInclusiveBounds()
    {
        // With 1000 draws, missing any of the values 1, 2 and 3 is practically impossible, so the
        // set shows that both bounds are inclusive.
        var upTo = Enumerable.Range(0, 1000).Select(i => RandomNumbers.NextUpTo(3)).ToList();
        Assert.Equal(new[] { 1, 2, 3 }, upTo.Distinct().OrderBy(n => n));
        var between = Enumerable.Range(0, 1000).Select(i => RandomNumbers.NextBetween(-2, 2)).ToList();
        Assert.Equal(new[] { -2, -1, 0, 1, 2 }, between.Distinct().OrderBy(n => n));
    }

    [Fact]
    public void StructMarshallerDecodesWholeStructures()
    {
        // The nineteen bytes hold two whole eight-byte Pairs and three spare bytes. The marshaller
        // yields {1,2} and {3,4} whether it is asked for 2 or left to count.
        var data = new byte[] { 1, 0, 0, 0, 2, 0, 0, 0, 3, 0, 0, 0, 4, 0, 0, 0, 9, 9, 9 };
        var pairs = StructMarshaller<Pair>.FromBytes(data, 2);
        Assert.Equal(new[] { 1, 3 }, pairs.Select(pair => pair.First));
        Assert.Equal(new[] { 2, 4 }, pairs.Select(pair => pair.Second));
        Assert.Equal(2, StructMarshaller<Pair>.FromBytes(data).Length);
    }

    [Fact]
    public void CacheHelperKeepsTheFirstNonZeroValue()
    {
        int value;
        // Zeros are skipped, and then 50 more calls must all return that same value.
        do
        {
            value = CacheHelper.GetCachedValue();
        }
        while (value == 0);
        Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(value, CacheHelper.GetCachedValue()));
    }
}
