/*
 * Streams a blob out by rerunning one parameterized readtext command, moving @offset forward by
 * the bytes each run actually returned. Each run yields one row whose first column is drained with
 * GetBytes into a reused buffer and written on to the destination.
 */
using System;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
  /// <summary>
  /// Copies one blob value into a stream with READTEXT, chunk by chunk, through the text pointer
  /// held in BlobInfo.Handle. The connection must be open; the caller owns it and the stream.
  /// </summary>
  internal class BlobReader
  {
    /// <summary>
    /// 65536 bytes, the most one run asks for; BlobWriter reuses it for its buffer.
    /// </summary>
    internal const int ChunkSize = 0x10000;

    private readonly BlobInfo _info;
    private readonly Stream _destination;
    private readonly string _column;

    public BlobReader(BlobInfo info, Stream destination, string qualifier)
    {
      _info = info;
      _destination = destination;
      _column = BlobColumn(info, qualifier);
    }

    internal static string BlobColumn(BlobInfo info, string qualifier)
    {
      var prefix = string.IsNullOrEmpty(qualifier) ? "" : qualifier + ".";
      return prefix + "[" + info.TableName + "].[" + info.ColumnName + "]";
    }

    public void Execute(SqlConnection cn)
    {
      using (var cmd = new SqlCommand("readtext " + _column + " @ptr @offset @size", cn))
      {
        cmd.Parameters.Add("@ptr", SqlDbType.Binary, 16).Value = _info.Handle;
        var offset = cmd.Parameters.Add("@offset", SqlDbType.Int);
        var size = cmd.Parameters.Add("@size", SqlDbType.Int);
        var buffer = new byte[ChunkSize];
        for (int done = 0; done < _info.Size; )
        {
          offset.Value = done;
          // For a Size of 150000 the runs ask for 65536 at 0, 65536 at 65536 and 18928 at 131072.
          size.Value = Math.Min(ChunkSize, _info.Size - done);
          using (var reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess | CommandBehavior.SingleRow))
          {
            if (!reader.Read()) throw new DataException("Blob " + _column + " " + _info.ID + " could not be read");
            long read, at = 0;
            while ((read = reader.GetBytes(0, at, buffer, 0, buffer.Length)) > 0)
            {
              _destination.Write(buffer, 0, (int)read);
              at += read;
            }
            done += (int)at;
            // A run that yields no bytes ends the copy, so a blob shorter than Size cannot make
            // the loop spin.
            if (at == 0) break;
          }
        }
      }
    }
  }
}
