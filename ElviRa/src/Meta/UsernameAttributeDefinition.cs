/*
 * Two credential attributes built on the same storage scheme. A username is text: a non-null value
 * is written with inserts allowed, while null or DB.Null deletes the asset's row. Each new
 * username value passes through a batch variable recorded in the field update, which feeds
 * HasNewValue and the final expression. Usernames can be searched, ordered and matched with Like
 * as containment. A password is hashed before it is written, is never selected, and throws on any
 * predicate.
 */
using System;
using System.Collections;
using System.Linq;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class UsernameAttributeDefinition : CredentialsAttributeDefinition
    {
        internal UsernameAttributeDefinition(string name, AssetType assettype, string tablename, string columnname, bool isbasic)
            : base(name, assettype, AttributeType.Text, false, tablename, columnname, isbasic)
        { }

        protected override void InternalQueueUpdate(AssetUpdate update, object value)
        {
            // Both a C# null and DB.Null count as clearing the username.
            if (null != value && value != DB.Null)
            {
                // force an insert even if the table has no row for this ID
                base.InternalQueueUpdate(update, value);
            }
            else
            {
                // Clearing records a fresh variable as the new value, with no assignment added
                // here, and queues a delete of the row by ID instead of an update.
                var update_set = FieldUpdateHelper.LookupFieldUpdate(update, Token);
                update_set.NewValue = update.Batch.Variable(update.Generate.Alias("new_" + Token), DbType);
                var delete = new DeleteStatement(_tablename);
                delete.WhereFieldEqual("ID", update.ID);
                update.AddMultiMultiUpdate(delete);
            }
        }

        protected override void InternalQueueInsert(AssetInsert insert, object value)
        {
            // A null insert queues nothing. The attribute then has no new value, which leaves room
            // for backfill.
            if (null != value && value != DB.Null)
            {
                base.InternalQueueInsert(insert, value);
            }
        }

        protected override void InternalBackfillInsert(AssetInsert insert)
        {
            // The default rule is applied only when one exists and no value was recorded. For
            // example, inserting with a null username lets the default supply it.
            if (null != DefaultRule && !HasNewValue(insert))
            {
                SetNewValue(insert, DefaultRule.DefaultValue(insert, this));
            }
        }

        protected override void InternalSetNewValue(AssetUpdateBase update, Expression expr)
        {
            // A non-variable expression is first copied into a new "new_" variable, so the field
            // update and the column update refer to the same variable.
            var variable = expr as Variable;
            if (null == variable)
            {
                variable = update.Batch.Variable(update.Generate.Alias("new_" + Token), DbType);
                var assign = new SimpleSelectStatement();
                assign.Assign(variable, expr);
                update.AddNewValueAssignment(assign);
            }
            FieldUpdateHelper.LookupFieldUpdate(update, Token).NewValue = variable;
            base.InternalSetNewValue(update, variable);
        }

        protected override bool InternalHasNewValue(AssetUpdateBase update) { return FieldUpdateHelper.LookupFieldUpdate(update, Token).HasNewValue; }

        protected override Expression InternalFinalExpression(AssetUpdateBase update)
        {
            // Uses the same table-reading factory as the original value, so the final value is
            // read from the credentials table.
            return FieldUpdateHelper.InternalFinalExpression(update, Token, CreateOriginalExpression);
        }

        protected override void InternalSetFind(string searchText, SearchBuilder searchBuilder)
        {
            // Only trailing asterisks are removed. For example, "adm*" searches for
            // Contains("adm"), while "*adm" is searched as given.
            searchBuilder.SearchInTable(_tablename)
                .WhereColumn(_columnname).Contains(searchText.TrimEnd('*'));
        }

        public override void SetOrder(Order direction, AssetJoin join)
        {
            join.ApplyViewSecurity();
            var field = GetField(join);
            // Ordering sorts by the left-joined column, so assets with no credentials row sort as
            // null.
            join.SelectStatement.OrderBy(field, direction == Order.Ascending ? Sort.Ascending : Sort.Descending);
        }

        public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            return this.GetField(table, map, generate);
        }

        /// <summary>
        /// Like is matched as containment. For a list, each non-null entry gives a Contains clause
        /// and a DB.Null entry adds IS NULL, all joined by OR; for example ["a", DB.Null] gives
        /// Contains(a) OR IS NULL. A false polarity negates the whole match.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            if (op == OpType.Like)
            {
                join.ApplyViewSecurity();
                var field = this.GetField(join);
                // Each list entry is turned into a string with ToString, and any entry equal to
                // DB.Null becomes an IS NULL test instead.
                if (value.IsList())
                {
                    var list = ((IEnumerable)value)
                        .Cast<Object>();
                    var predicates = list
                        .Where(val => val != DB.Null)
                        .Select(val => Predicate.Contains(field, val.ToString()))
                        .ToList();
                    var containsNull = list.Any(val => (val == DB.Null));
                    if (containsNull)
                    {
                        predicates.Add(Predicate.IsNull(field));
                    }
                    return polarity ? Predicate.Or(predicates.ToArray()) : Predicate.NotOr(predicates.ToArray());
                }
                else
                {
                    if (value != DB.Null)
                        return polarity ? Predicate.Contains(field, value.ToString()) : Predicate.Contains(field, value.ToString()).Reverse();
                    else
                        return polarity ? Predicate.IsNull(field) : Predicate.IsNotNull(field);
                }
            }
            else
            {
                // Operators other than Like go through the base checks and its predicate builder.
                return base.BuildPredicate(op, polarity, value, statement, join);
            }
        }

        public override AttributeDefinition OrderByAttribute { get { return this; } }

        /// <summary>
        /// Allowing inserts turns on InsertIfNoUpdate in the shared statement, so an asset without
        /// a credentials row gets one.
        /// </summary>
        protected override bool CanInsert { get { return true; } }

        public override bool IsSearchable { get { return true; } }
    }

    internal class PasswordAttributeDefinition : CredentialsAttributeDefinition
    {
        internal PasswordAttributeDefinition(string name, AssetType assettype, string tablename, string columnname, bool isbasic)
            : base(name, assettype, AttributeType.Password, false, tablename, columnname, isbasic)
        { }

        /// <summary>
        /// Reading a password adds a null selection and no join to the credentials table.
        /// </summary>
        public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
        {
            builder.AddSelectedAttribute(new NullSelectedAttribute(originator));
        }

        /// <summary>
        /// Null and DB.Null are hashed as empty text, so clearing a password stores a hash rather
        /// than a null. Any other value is cast to string, which throws if it is not one.
        /// </summary>
        protected object TransformValue(object value)
        {
            var text = (value == DB.Null || null == value)
                ? String.Empty
                : (string)value;

            var hash = new ElviRa.Security.PasswordHash(text);

            return hash.Hash;
        }

        protected override void InternalQueueInsert(AssetInsert insert, object value)
        {
            // Insert and update both store the PasswordHash's Hash value instead of the raw text.
            base.InternalQueueInsert(insert, TransformValue(value));
        }

        protected override void InternalQueueUpdate(AssetUpdate update, object value)
        {
            base.InternalQueueUpdate(update, TransformValue(value));
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            // Every comparison on a password is rejected through ThrowNotSupported, whatever the
            // operator or value.
            this.ThrowNotSupported();
            return null;
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator,
            Expression momentslice, Expression assetIdentity)
        {
            this.ThrowNotSupported();
            return null;
        }
    }
}
