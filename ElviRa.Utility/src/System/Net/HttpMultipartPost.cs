/*
 * Builds and sends a multipart/form-data POST. Fields, file uploads by path and stream uploads are
 * queued in call order in one list; Post then picks a fresh boundary, sets the content type,
 * writes every part in that order to the request stream, closes it and returns the response.
 * Headers must be set before Post, since the body is written and the request sent inside that
 * call.
 */
using System.IO;

namespace System.Net
{
    public class HttpMultipartPost
    {
        private class Field
        {
            public readonly string Name;
            public readonly string Value;

            public Field(string name, string value)
            {
                Name = name;
                Value = value;
            }
        }

        private class Upload
        {
            public readonly string FieldName;
            public readonly string Filename;
            public readonly string ContentType;

            public Upload(string fieldname, string filename, string contenttype)
            {
                FieldName = fieldname;
                Filename = filename;
                ContentType = contenttype;
            }
        }

        private class StreamUpload : Upload
        {
            public readonly Stream Stream;

            public StreamUpload(string fieldname, string filename, Stream stream, string contenttype)
                : base(fieldname, filename, contenttype)
            {
                Stream = stream;
            }
        }

        private readonly HttpWebRequest _request;
        /// <summary>
        /// Holds Field, Upload and StreamUpload items in the order they were added; that order
        /// becomes the order of parts in the body.
        /// </summary>
        private readonly Collections.IList _fields = new Collections.ArrayList();

        private WebResponse _response;
        private string _boundary;

        public HttpMultipartPost(string url)
        {
            _request = (HttpWebRequest)WebRequest.Create(url);
            _request.Method = "POST";
        }

        public WebHeaderCollection Headers => _request.Headers;

        public void AddField(string fieldname, string value)
        {
            _fields.Add(new Field(fieldname, value));
        }

        /// <summary>
        /// The file is opened by path only when Post runs, so it must exist then; the same path is
        /// also sent as the part's filename.
        /// </summary>
        public void AddUpload(string fieldname, string filename, string contenttype)
        {
            _fields.Add(new Upload(fieldname, filename, contenttype));
        }

        /// <summary>
        /// The stream is read from its current position to its end during Post; it is neither
        /// rewound nor disposed here.
        /// </summary>
        public void AddStream(string fieldname, string filename, Stream stream, string contenttype)
        {
            _fields.Add(new StreamUpload(fieldname, filename, stream, contenttype));
        }

        public WebResponse Post()
        {
            // A new boundary per call; the same value goes into the Content-Type header and every
            // part delimiter, so the two must match.
            _boundary = GenerateBoundary();
            _request.ContentType = "multipart/form-data; boundary=" + _boundary;
            WriteContent();
            _response = _request.GetResponse();
            return _response;
        }

        private static string GenerateBoundary()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            return Guid.NewGuid().ToString("N");
        }

        private void WriteContent()
        {
            // Disposing the request stream completes the body before GetResponse is called in
            // Post.
            using (Stream requestStream = _request.GetRequestStream())
            {
                foreach (object obj in _fields)
                {
                    // The order of these type tests matters: StreamUpload derives from Upload, so
                    // it must be tested first or stream uploads would go to WriteUpload and be
                    // read from a file path.
                    if (obj is Field)
                    {
                        WriteField(requestStream, _boundary, ((Field)obj).Name, ((Field)obj).Value);
                    }
                    else if (obj is StreamUpload)
                    {
                        WriteStream(requestStream, _boundary, ((StreamUpload)obj).FieldName, ((Upload)obj).Filename, ((StreamUpload)obj).Stream, ((StreamUpload)obj).ContentType);
                    }
                    else if (obj is Upload)
                    {
                        WriteUpload(requestStream, _boundary, ((Upload)obj).FieldName, ((Upload)obj).Filename, ((Upload)obj).ContentType);
                    }
                }
                // Closing delimiter after all parts; with no parts queued the body holds only this
                // line.
                WriteEnd(requestStream, _boundary);
            }
        }

        private static void WriteUpload(Stream output, string boundary, string fieldname, string filename, string contenttype)
        {
            // The writer is flushed but not disposed, since disposing a StreamWriter closes the
            // stream under it and later parts still write to the request stream. It writes UTF-8
            // without a byte order mark.
            TextWriter writer = new StreamWriter(output);
            writer.Write("--");
            writer.WriteLine(boundary);
            writer.WriteLine("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", fieldname, filename);
            writer.WriteLine("Content-Type: {0}", contenttype);
            writer.WriteLine(string.Empty);
            // Headers are flushed before raw bytes go straight to output; otherwise the buffered
            // text would land after the file data.
            writer.Flush();
            var data = new byte[1024];
            // An empty filename sends the part headers with an empty body and opens no file.
            if (filename.Length > 0)
            {
                using (
                    Stream file = new FileStream(filename,
                        FileMode.Open, FileAccess.Read))
                {
                    int bytes;
                    // Copies in chunks of up to 1024 bytes until Read returns 0 at end of file.
                    while ((bytes = file.Read(data, 0, data.Length)) != 0)
                    {
                        output.Write(data, 0, bytes);
                    }
                }
                output.Flush();
            }
            // Line break that ends the file data before the next delimiter.
            writer.WriteLine(string.Empty);
            writer.Flush();
        }

        /// <summary>
        /// Same layout as WriteUpload, but the data comes from the caller's stream instead of a
        /// file.
        /// </summary>
        private static void WriteStream(Stream output, string boundary, string fieldname, string filename, Stream stream, string contenttype)
        {
            TextWriter writer = new StreamWriter(output);
            writer.Write("--");
            writer.WriteLine(boundary);
            writer.WriteLine("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", fieldname, filename);
            writer.WriteLine("Content-Type: {0}", contenttype);
            writer.WriteLine(string.Empty);
            writer.Flush();
            var data = new byte[1024];
            int bytes;
            while ((bytes = stream.Read(data, 0, data.Length)) != 0)
            {
                output.Write(data, 0, bytes);
            }
            output.Flush();
            writer.WriteLine(string.Empty);
            writer.Flush();
        }

        private static void WriteField(Stream output, string boundary, string fieldname, string value)
        {
            TextWriter writer = new StreamWriter(output);
            writer.Write("--");
            writer.WriteLine(boundary);
            writer.WriteLine("Content-Disposition: form-data; name=\"{0}\"", fieldname);
            writer.WriteLine(string.Empty);
            // WriteLine puts a line break after the value, which separates it from the next
            // delimiter.
            writer.WriteLine(value);
            writer.Flush();
        }

        private static void WriteEnd(Stream output, string boundary)
        {
            // Writes the terminator "--boundary--", which marks the end of the multipart body.
            TextWriter writer = new StreamWriter(output);
            writer.Write("--");
            writer.Write(boundary);
            writer.WriteLine("--");
            writer.Flush();
        }
    }
}
