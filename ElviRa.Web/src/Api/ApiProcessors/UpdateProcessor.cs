/*
 * Implements the POST side of the API: attribute updates, named operations on an asset, and
 * building a new unsaved asset. UpdateOrOperationProcessor picks UpdateProcessor or
 * OperationProcessor by whether the op query parameter is present. UpdateProcessor reads the body
 * as JSON or XML into UpdateOperation values, records them as telemetry context, applies them to a
 * StandardAsset, saves it and writes it back. OperationProcessor looks up an operation on the
 * oid's asset type, runs it with optional JSON arguments and writes the asset or oid it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Newtonsoft.Json.Linq;
using ElviRa.EventTracing;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api.ApiProcessors
{
	/// <summary>
	/// Handles POST /Asset/XXXX requests.
	/// </summary>
	public class UpdateProcessor : BaseUpdateProcessor
	{
        public override void Process(IDispatchContext ctx, IApiWriter writer)
        {
            base.Process(ctx, writer);
            ProcessUpdate(ctx, writer);
        }

        private void ProcessUpdate(IDispatchContext ctx, IApiWriter writer)
        {
            IEnumerable<UpdateOperation> updates;

            // Only a content type starting with application/json, compared ordinally, takes the
            // JSON path; every other content type is read as XML.
            if (Request.ContentType.StartsWithOrdinal("application/json"))
            {
                JObject json;
                try
                {
                    // Any failure while reading or parsing the body, not just a JSON syntax error,
                    // is reported as Invalid JSON.
                    var requestStreamReader = new StreamReader(Request.InputStream, Request.ContentEncoding);
                    json = JObject.Parse(requestStreamReader.ReadToEnd());
                }
                catch (Exception ex)
                {
                    throw new ClientHttpException("Invalid JSON", ex);
                }
                updates = ExtractUpdates(json);
            }
            else
            {
                XPathDocument xml;
                try
                {
                    // DTDs are ignored and no resolver is set, so the reader loads no external
                    // resources while parsing.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    xml = new XPathDocument(XmlReader.Create(Request.InputStream, settings));
                }
                catch (XmlException ex)
                {
                    throw new ClientHttpException("Invalid XML", ex);
                }
                updates = ExtractUpdates(xml.CreateNavigator());
            }

            // The same sequence is enumerated here and again in UpdateAsset. For JSON it is a lazy
            // iterator, so the attributes are walked and parsed twice, and any payload error first
            // surfaces during tracing.
            TraceAssetUpdate(ctx, updates);
            UpdateAsset(ctx, updates, writer);
        }

        private void TraceAssetUpdate(IDispatchContext ctx, IEnumerable<UpdateOperation> updates)
        {
            string traceActionId;
            string traceActionType;
            // A null oid means the request creates a new asset of the context's type, so the type
            // token identifies the action.
            if (ctx.Oid == null)
            {
                traceActionType = "v1.rest.Create";
                traceActionId = ctx.AssetType.Token;
            }
            else
            {
                traceActionType = "v1.rest.Update";
                traceActionId = ctx.Oid.Token;
            }

            TelemetryTransactionTrace.AddContext(traceActionType, traceActionId);
            foreach (UpdateOperation updateOperation in updates)
            {
                // Adds one entry per operation, keyed by action type and attribute name. An
                // operation on Name of an existing asset adds the key "v1.rest.Update.Name" with
                // the operator's text as its value.
                TelemetryTransactionTrace.AddContext(traceActionType + "."
                                  + updateOperation.AttributeName, updateOperation.Operator.ToString());
            }
        }

		/// <summary>
		/// Parse an XPath document into a IList of UpdateOperation instances. Each element of the 
		/// xml doc can produce zero to many UpdateOperation instances.
		/// </summary>
		/// <param name="nav">The xml document</param>
		private static IEnumerable<UpdateOperation> ExtractUpdates(XPathNavigator nav)
		{
			// The document element must be named Asset; any other name, or no element at all, is
			// rejected.
			if (!MoveToChildElement(nav) || nav.LocalName != "Asset")
			{
				throw new ClientHttpException("Missing /Asset");
			}
			// The four groups are concatenated in this order, which is also the order in which
			// UpdateAsset applies them.
			var operations = UpdateSingleValueAttributes(nav)
				.Concat(UpdateMulitValueAttributes(nav))
				.Concat(UpdateSingleRelations(nav))
				.Concat(UpdateMultiRelations(nav));

			return operations;
		}
		    
        /// <summary>
        /// Extract update operations from a JSON document.
        /// </summary>
        /// <param name="json">The JSON document</param>
        private static IEnumerable<UpdateOperation> ExtractUpdates(JObject json)
        {
            // Because this is an iterator, this check and its error only run when the sequence is
            // first enumerated.
            if (json?["Attributes"] == null)
            {
                throw new ClientHttpException("Invalid request payload: missing Attributes");
            }

            foreach (JProperty prop in json["Attributes"].Children())
            {
                var attributeName = prop.Name;
                var attribute = prop.Value;
                var value = attribute["value"];
                var act = attribute["act"];

                // An act on the attribute itself yields one operation, and a property with neither
                // an act nor an array value yields none. An act string that is not an
                // UpdateOperator name makes Enum.Parse throw ArgumentException.
                if (act != null)
                {
                    // Single value
                    yield return new UpdateOperation
                    {
                        Operator = (UpdateOperator)Enum.Parse(typeof(UpdateOperator), act.Value<string>()),
                        AttributeName = attributeName,
                        Value = ExtractValue(value)
                    };
                }
                else if (value.Type == JTokenType.Array)
                {
                    // Multiple values
                    foreach (var item in value.Children<JObject>())
                    {
                        // Each object in the value array that has an act yields its own operation,
                        // and the whole item goes to ExtractValue. For example,
                        // {"idref":"X","act":"add"} gives an add of "X", while items without act
                        // produce nothing.
                        act = item["act"];
                        if (act != null)
                        {
                            yield return new UpdateOperation
                            {
                                Operator = (UpdateOperator)Enum.Parse(typeof(UpdateOperator), act.Value<string>()),
                                AttributeName = attributeName,
                                Value = ExtractValue(item)
                            };
                        }
                    }
                }
            }
        }

        private static object ExtractValue(JToken value)
        {
            if (value == null)
            {
                return null;
            }

            switch (value.Type)
            {
                case JTokenType.Object:
                    // An object is read as a reference (idref) first, then as a wrapped value;
                    // either way the result is a string.
                    var idref = value["idref"];
                    if (idref != null)
                    {
                        return idref.Value<string>();
                    }

                    var actualValue = value["value"];
                    if (actualValue != null)
                    {
                        return actualValue.Value<string>();
                    }
                    // An object with neither key falls out of the switch and is rejected below.
                    break;
                case JTokenType.Integer:
                    // Integer tokens become int and Float tokens become float, so numbers are
                    // narrowed to 32-bit types here.
                    return value.Value<int>();
                case JTokenType.Float:
                    return value.Value<float>();
                case JTokenType.String:
                    return value.Value<string>();
                case JTokenType.Boolean:
                    return value.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Date:
                    return value.Value<DateTime>();
            }

            // Arrays and any token type not listed above are rejected with
            // ArgumentOutOfRangeException.
            throw new ArgumentOutOfRangeException();
        }

		private void UpdateAsset(IDispatchContext ctx, IEnumerable<UpdateOperation> updates, IApiWriter writer)
		{
			// Without an oid, a new asset of the context type is built; otherwise the asset wraps
			// the existing oid.
			var asset = (ctx.Oid == null) ? new StandardAsset(ctx.AssetType) : new StandardAsset(ctx.Oid);
			try
			{
				foreach (var op in updates)
				{
					op.Apply(asset);
				}
				// The optional comment query parameter is passed to Save along with the asset.
				Oid id = Services.Save(asset, ElviRa.Services.SaveReason.SaveAsset, Request.QueryString["comment"]);
			}
			catch (OidException ox)
			{
				throw new ClientHttpException(ox);
			}
			catch (DataException dx)
			{
				throw new ClientHttpException(dx);
			}
			// Writes the same asset object the operations were applied to and that was saved.
			writer.WriteAsset(asset);
		}
	}

	/// <summary>
	/// Handles POST /Asset/XXXX?op=OPERATION requests with updates and returns result or 
	/// POST /Asset?op=OPERATION requests with updates if the op required a new asset.
	/// </summary>
	public class UpdateOrOperationProcessor : BaseUpdateProcessor
	{
        public override void Process(IDispatchContext ctx, IApiWriter writer)
        {
            base.Process(ctx, writer);
            IApiProcessor processor = null;
            // Only the presence of op matters here; its value is read later by OperationProcessor.
            if (Request.QueryString["op"] == null)
            {
                processor = new UpdateProcessor();
            }
            else
            {
                processor = new OperationProcessor();
            }
            // The chosen processor runs its own base.Process on the same context.
            processor.Process(ctx, writer);
        }
	}

	/// <summary>
	/// Handles POST /Asset/XXXX?op=OPERATION requests and returns result or
	/// POST /Asset?op=OPERATION requests if the op required a new asset.
	/// </summary>
	public class OperationProcessor : BaseApiProcessor
	{
        public override void Process(IDispatchContext ctx, IApiWriter writer)
        {
            base.Process(ctx, writer);
            var data = new Dictionary<string, object>();
            // Arguments come from the form field args, or from the first form field if there is no
            // args field, and are parsed as a JSON object. With no form fields, the operation gets
            // an empty dictionary.
            if (Request.Form != null && Request.Form.Count > 0)
            {
                var args = Request.Form["args"] ?? Request.Form[0];
                data = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(args);
            }
            ProcessOperation(ctx, writer, Request.QueryString["op"], Request.QueryString["comment"], data);
        }

		private void ProcessOperation(IDispatchContext ctx, IApiWriter writer, string opname, string changeComment, System.Collections.IDictionary data)
		{
			IOperation opobj;
			object result;

			try
			{
				// The operation is looked up on the oid's asset type, so this path reads the oid
				// from the context; a MetaException from the lookup is returned to the client.
				opobj = ctx.Oid.AssetType.GetOperation(opname);
			}
			catch (MetaException mx)
			{
				throw new ClientHttpException(mx);
			}

			try
			{
				// Empty arguments select the Execute overload that takes no data dictionary.
				if (data.Count == 0)
				{
					result = opobj.Execute(ctx.Oid, Services, changeComment);
				}
				else
				{
					result = opobj.Execute(ctx.Oid, Services, data, changeComment);
				}
			}
			catch (DataException dx)
			{
				throw new ClientHttpException(dx);
			}
            // A result that is neither an Asset nor an Oid, including null, produces no output.
            if (result is Asset)
			{
                writer.WriteAsset((Asset)result);
			}
            else if (result is Oid)
			{
                writer.WriteOid((Oid)result);
			}
		}
	}

	/// <summary>
	/// Returns a new, unsaved asset of the requested type, optionally in the context given by the ctx parameter.
	/// </summary>
	public class NewAssetQueryProcessor : BaseApiProcessor
	{
        public override void Process(IDispatchContext ctx, IApiWriter writer)
		{
			base.Process(ctx, writer);

			// Without a ctx parameter, the new asset is requested with Oid.Null as its context.
			Oid ctxoid = Oid.Null;
			string ctxvalue = Request.QueryString["ctx"];
			if (ctxvalue != null)
			{
				try
				{
					ctxoid = Oid.FromToken(ctxvalue, MetaModel);
				}
				catch (OidException ox)
				{
					throw new ClientHttpException(ox);
				}
			}
			var result = Services.GetNewAsset(ctx.AssetType, ctxoid);
			writer.WriteAsset(result);
		}
	}
}
