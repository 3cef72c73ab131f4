using System.Data;
using System.IO;
using System.Data.SqlClient;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
  /// <summary>
  /// Replaces one blob value with the content of a stream through UPDATETEXT and the text pointer
  /// held in BlobInfo.Handle: the first chunk replaces the old value from offset 0, later chunks
  /// are appended. The connection must be open; the caller owns it and the stream.
  /// </summary>
  internal class BlobWriter
  {
    private readonly BlobInfo _info;
    private readonly Stream _source;
    private readonly string _column;

    public BlobWriter(BlobInfo info, Stream source, string qualifier)
    {
      _info = info;
      _source = source;
      _column = BlobReader.BlobColumn(info, qualifier);
    }

    public void Execute(SqlConnection cn)
    {
      using (var replace = new SqlCommand("updatetext " + _column + " @ptr 0 null @data", cn))
      using (var append = new SqlCommand("updatetext " + _column + " @ptr null 0 @data", cn))
      {
        var buffer = new byte[BlobReader.ChunkSize];
        var cmd = replace;
        int read;
        do
        {
          read = Fill(buffer);
          var chunk = new byte[read];
          System.Array.Copy(buffer, chunk, read);
          cmd.Parameters.Clear();
          cmd.Parameters.Add("@ptr", SqlDbType.Binary, 16).Value = _info.Handle;
          cmd.Parameters.Add("@data", SqlDbType.Image).Value = chunk;
          cmd.ExecuteNonQuery();
          cmd = append;
        } while (read == buffer.Length);
      }
    }

    // Streams such as CryptoStream may return fewer bytes than asked before the end.
    private int Fill(byte[] buffer)
    {
      int total = 0, read;
      while (total < buffer.Length && (read = _source.Read(buffer, total, buffer.Length - total)) > 0)
        total += read;
      return total;
    }
  }
}
