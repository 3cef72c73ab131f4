/*
 * SQL step that runs dbo._DropRetiredObjects only when that object exists as a stored procedure in
 * the target database.
 */
namespace ElviRa.Setup.Install
{
    public class DropRetiredObjects : DestructiveSql
    {
        public DropRetiredObjects(string database, object cn) :
                base("if OBJECTPROPERTY(OBJECT_ID('dbo._DropRetiredObjects'), 'IsProcedure')=1 exec dbo._DropRetiredObjects", cn, database) { }
    }
}
