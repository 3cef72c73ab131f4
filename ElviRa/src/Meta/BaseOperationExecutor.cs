/*
 * Abstract executor base: subclasses implement Execute, MetaModel is set from outside and readable
 * only by subclasses, and IsTransactional defaults to false.
 */
using System.Collections;

namespace ElviRa.Meta
{
    public abstract class BaseOperationExecutor : IOperationExecutor
    {
        public IMetaModel MetaModel { protected get; set; }
        public abstract object Execute(Oid oid, IDictionary args, IServices svc, string changeComment);
        public virtual bool IsTransactional => false;

        protected BaseOperationExecutor() { }
    }
}
