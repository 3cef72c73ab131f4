/*
 * Lets an executor take a typed argument object: the dictionary form fills a new T by reflection
 * and passes it to the typed Execute.
 */
using System;
using System.Collections;
using System.Reflection;

namespace ElviRa.Meta
{
    public abstract class ParameterizedOperationExecutor<T> : BaseOperationExecutor, IOperationExecutor<T> where T : class, new()
    {
        public abstract object Execute(Oid oid, T args, IServices svc, string changeComment);

        /// <summary>
        /// Every public property of T is read from args by its exact name; Oid and Boolean
        /// properties are parsed from the value's string form, and others are assigned as is, so
        /// the value must already have the property's type. A missing key read as null throws for
        /// Oid and Boolean properties.
        /// </summary>
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment)
        {
            T operationArgs = new T();

            PropertyInfo[] properties = operationArgs.GetType().GetProperties();

            foreach (PropertyInfo info in properties)
            {
                object objVal = args[info.Name];

                if (info.PropertyType.Name == "Oid")
                {
                    objVal = Oid.FromToken(objVal.ToString(), MetaModel);
                }
                else if (info.PropertyType.Name == "Boolean")
                {
                    objVal = Boolean.Parse(objVal.ToString());
                }

                info.SetValue(operationArgs, objVal);
            }

            return Execute(oid, operationArgs, svc, changeComment);
        }
    }
}
