/*
 * Supplies the entity spaces the web layer works with: a system space parsed once from .eson
 * files, a per-request space and a per-user space. The per-request and per-user spaces are
 * memoized in HttpContext.Items for the current request. All spaces share one implementation map
 * and type converter built from this assembly. User spaces come from a relational store that Flush
 * disposes.
 */
using System.IO;
using System.Reflection;
using System.Web;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Conversion;
using ElviRa.Web.EntityStorage;

namespace ElviRa.Web.Util {
    public class EntitySpaceManager : IEntitySpaceManager 
    {
        private readonly DomainFolderWatcher _folderWatcher;
        private readonly IEntitySpace _systemEntitySpace;
        private readonly RelationalEntitySpaceStore _userEntitySpaceStore;
        private IImplementationMap _implMap;
        private ITypeConverter _typeConverter;

        /// <summary>
        /// Created on first use; the constructor relies on this, since LoadSystemSpace and the
        /// store both need the map before any other member runs.
        /// </summary>
        private IImplementationMap ImplementationMapping {
            get {
                if( _implMap == null) {
                    _implMap = new ImplementationMap( Assembly.GetExecutingAssembly());
                }
                return _implMap;
            }
        }

        private ITypeConverter TypeConverter {
            get {
                if( _typeConverter == null) {
                    _typeConverter = new WebTypeConverter( Assembly.GetExecutingAssembly());
                }
                return _typeConverter;
            }
        }

        public IEntitySpace GetRequestEntitySpace() {
            IEntitySpace ret = (IEntitySpace)HttpContext.Current.Items["RequestEntitySpace"];
            if( ret == null) {
                ret = new EntitySpace( ImplementationMapping);
                HttpContext.Current.Items["RequestEntitySpace"] = ret;
            }
            return ret;
        }

        public IEntitySpace GetUserEntitySpace()
        {
            var ticket = Security.Ticket;
            // Requests without a ticket share the UserEntitySpace-NULL slot and get a
            // NoOpEntitySpace; otherwise the space comes from the store by member ID and is reused
            // for the rest of the request.
            var key = ticket != null ? "UserEntitySpace-" + ticket.MemberID : "UserEntitySpace-NULL";
            var ret = (IEntitySpace)HttpContext.Current.Items[key];
            if (ret == null)
                HttpContext.Current.Items[key] = ret = ticket == null
                                                            ? new NoOpEntitySpace()
                                                            : _userEntitySpaceStore[ticket.MemberID];
            return ret;
        }

        public IEntitySpace GetSystemEntitySpace() {
            return _systemEntitySpace;
        }

        public IEntitySpaceStore GetUserEntitySpaceStore() {
            return _userEntitySpaceStore;
        }

        public EntitySpaceManager( string systemfolder) {
            _systemEntitySpace = LoadSystemSpace( systemfolder); 
            _folderWatcher = new DomainFolderWatcher( systemfolder);
            _userEntitySpaceStore = new RelationalEntitySpaceStore("Login", "ID", "UserData", TypeConverter, ImplementationMapping, new ExceptionLogger(), Config.AppSettings.RunSilent);
        }

        private IEntitySpace LoadSystemSpace( string systemfolder) {
            EntitySpace ret = new EntitySpace( ImplementationMapping );
            IParseProcessor p = new ParseProcessor( ImplementationMapping, ret, TypeConverter);
            // Only the folder itself is searched, not subfolders, and GetFiles returns files in no
            // guaranteed order; all files feed one parse processor, which is closed once after the
            // last file.
            string[] files = Directory.GetFiles( systemfolder, "*.eson");
            foreach( string file in files) {
                string text = File.ReadAllText(file);
                Eson.Parser.Parse( text, p);
            }
            p.Close();
            return ret;
        }

        public void Flush() {
            _userEntitySpaceStore.Dispose();
        }
    }
}
