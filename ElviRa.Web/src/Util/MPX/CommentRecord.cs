/*
 * Writes a free-text comment line as record 0: the number, a literal comma, then Message
 * unescaped. It uses ',' directly rather than the file's separator. A null Message leaves nothing
 * after the comma.
 */
namespace ElviRa.Web.Util.MPX
{
    public class CommentRecord : MPXRecord
    {
        private string _msg;

        public CommentRecord(MPXFile file) : base(file)
        {
        }

        public override int RecordNumber
        {
            get
            {
                return 0;
            }
        }

        public string Message
        {
            get
            {
                return _msg;
            }
            set
            {
                _msg = value;
            }
        }

        public override void Render(System.IO.TextWriter writer)
        {
            writer.Write(RecordNumber);
            writer.Write(',');
            writer.Write(Message);
            writer.WriteLine();
        }
    }
}
