/*
 * Stores and loads text files: paths ending in the plain-text extension are read and written as
 * UTF-8 as they are, while all other paths go through gzip and CipherUtil encryption under a key
 * derived from the file name. Writing turns the text into UTF-8 bytes, compresses them, then
 * encrypts them; reading decrypts, decompresses, then decodes UTF-8, so both sides must derive the
 * same key from the same name. Both entry points write progress markers into the shared
 * CipherUtil.Diagnostics dictionary and rewrap any failure with the path.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

public static class FileTextStore
{
    private static string DeriveFileKey(string path)
    {
        var fileInfo = new System.IO.FileInfo(path);
        // Only the upper-cased file name feeds the key, so the directory and the letter case of
        // the name do not change it, but a renamed encrypted file derives a different key.
        var hash = CipherUtil.ComputeHash(fileInfo.Name.ToUpper() + NameSuffixes.KeySuffix());
        // The name's hash is made absolute, divided by the divisor, floored and taken modulo the
        // key length, so start runs from zero to key length minus one; the hash string must hold
        // at least start plus key length characters for the Substring below.
        var start = (Int32)Math.Floor(Math.Abs((Double)HashCalculator.Compute(fileInfo.Name.ToUpper())) / HashSources.Divisor()) % SliceLengths.KeyLength();
        return hash.Substring(start, SliceLengths.KeyLength());
    }

    public static string ReadFileText(string path)
    {

        try
        {
            // Markers are written into the shared Diagnostics dictionary before each stage of the
            // read.
            CipherUtil.Diagnostics[CacheKeys.Version()] = StateFlags.Current();
            if (!System.IO.File.Exists(path))
            {
                // This exception is caught below and rewrapped, so the caller's message holds the
                // path twice.
                throw new Exception(FileMessages.NotFound() + path);
            }

            CipherUtil.Diagnostics[ProgressKeys.Extension()] = ResultTags.Checked();
            // ToLower makes the extension match case-insensitive; such files skip decryption and
            // decompression, matching the plain branch of WriteFileText.
            if (path.ToLower().EndsWith(ExtensionNames.PlainText()))
            {

                return System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8);
            }


            CipherUtil.Diagnostics[DiagnosticKeys.Compression()] = StateTags.Active();
            // Stored bytes were compressed and then encrypted, so decryption has to come before
            // decompression.
            var decrypted = CipherUtil.Decrypt(System.IO.File.ReadAllBytes(path),
                   FileTextStore.DeriveFileKey(path));

            var decompressed = GzipDecompress(decrypted);

            return System.Text.Encoding.UTF8.GetString(decompressed);



        }
        catch (Exception ex)
        {
            // Every failure, including the not-found case, reaches the caller as a plain Exception
            // whose message joins the path and the inner message.
            throw new Exception(ErrorMessages.ReadFailed() + path + MessageSeparators.Separator()
                + ex.Message);
        }

    }

    public static void WriteFileText(
      string path,
      string text)
    {

        try
        {
            CipherUtil.Diagnostics[CacheKeys.Version()] = StateFlags.Current();
            if (path.ToLower().EndsWith(ExtensionNames.PlainText()))
            {
                // Plain-text writes return here, so the later diagnostics markers are not set on
                // this path.
                System.IO.File.WriteAllText(path, text, System.Text.Encoding.UTF8);
                return;
            }

            CipherUtil.Diagnostics[ProgressKeys.Extension()] = ResultTags.Checked();
            // UTF-8 encoding here matches the UTF-8 decode in ReadFileText.
            var compressed = GzipCompress(System.Text.Encoding.UTF8.GetBytes(text));

            CipherUtil.Diagnostics[DiagnosticKeys.Compression()] = StateTags.Active();
            var encrypted = CipherUtil.Encrypt(compressed,
                  FileTextStore.DeriveFileKey(path));


            // WriteAllBytes replaces any existing contents of the file.
            System.IO.File.WriteAllBytes(path, encrypted);

        }
        catch (Exception ex)
        {
            throw new Exception(ProgressMessages.WriteFailed() + path + MessageSeparators.Separator()
                + ex.Message);
        }

    }
    public static byte[] GzipDecompress(
            byte[] data)
    {
        using (var output =
                new System.IO.MemoryStream())
        {
            using (var gzip =
                    new System.IO.Compression.GZipStream(
                        new System.IO.MemoryStream(data),
                        System.IO.Compression.CompressionMode.Decompress))
            {
                // Reads in fixed-size chunks until Read returns zero, so output of any length is
                // collected whole.
                var buffer = new byte[0xA000];
                var read = 0;

                while ((read = gzip.Read(buffer, 0,
                            buffer.Length)) != 0)
                {
                    output.Write(buffer, 0, read);
                }

                gzip.Close();
            }



            // ToArray copies the buffered bytes, so the result stays usable after output is
            // disposed.
            return output.ToArray();
        }
    }
    public static byte[] GzipCompress(
            byte[] data)
    {
        using (var output =
            new System.IO.MemoryStream())
        {

            using (var gzip =
                new System.IO.Compression.GZipStream(
                    output,
                    System.IO.Compression.CompressionMode.Compress))
            {

                gzip.Write(data, 0, data.Length);
                // Closing flushes the last compressed block and the gzip footer into output; it
                // also closes output, but MemoryStream.ToArray still works on a closed stream.
                gzip.Close();
            }

            return output.ToArray();
        }
    }
    /// <summary>
    /// Expects raw deflate data with no gzip header; invalid Base64 makes FromBase64String throw a
    /// FormatException.
    /// </summary>
    public static string DeflateDecodeBase64(string base64)
    {
        byte[] tmpBuffer = Convert.FromBase64String(base64);

        using (MemoryStream compressedStream = new MemoryStream())
        {
            // Write to compressedStream
            compressedStream.Write(tmpBuffer, 0, tmpBuffer.Length);
            // Rewinds so the DeflateStream reads from the first written byte.
            compressedStream.Position = 0;

            using (DeflateStream decompressionStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
            {

                decompressionStream.Flush();

                const int bufferSize = 0x4100;
                byte[] decompressedBuffer = new byte[bufferSize];

                // Reads in chunks until Read returns zero, so output of any length comes back
                // whole.
                MemoryStream output = new MemoryStream();
                int decompressedByteCount;
                while ((decompressedByteCount = decompressionStream.Read(decompressedBuffer, 0, bufferSize)) != 0)
                {
                    output.Write(decompressedBuffer, 0, decompressedByteCount);
                }

                decompressionStream.Close();

                // Convert to string
                return Encoding.UTF8.GetString(output.ToArray());
            }
        }
    }
}
