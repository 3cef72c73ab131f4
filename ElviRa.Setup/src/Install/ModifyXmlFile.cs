/*
 * Edits an XML file from a map of XPath to value. A non-null value is set on the node the path
 * finds, and any missing nodes along the path are created first. A null value removes the first
 * node that matches. Edits are made to a document held in memory, in Execute or, when
 * modifyDuringCommit is set, in Commit. Commit then writes that document back to the file.
 * Rollback only reports, because nothing reaches the disk before Commit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install
{
	public class ModifyXmlFile : InstallStep
	{
		static readonly Regex rxQualNode = new Regex(@"(.*?)\[@(.*?)=(['""])(.*?)\3\]", RegexOptions.Compiled);

		private readonly string _xmlfile;
		/// <summary>
		/// Prefixes come from WithNamespace and are registered on a new namespace manager every
		/// time the file is loaded. Dictionary.Add throws if the same prefix is given twice.
		/// </summary>
		private readonly IDictionary<string, string> _namespaces = new Dictionary<string, string>();
		/// <summary>
		/// Stays null until Add creates a ListDictionary. ListDictionary keeps the order of
		/// insertion, which is the order the edits are applied in, and it throws on a duplicate
		/// XPath.
		/// </summary>
		private IDictionary _xpathvalues;
		private readonly bool _modifyDuringCommit;

		/// <summary>
		/// Set only by ApplyModifications when there are values to apply. Commit saves the file
		/// only when it is non-null.
		/// </summary>
		private System.Xml.XmlDocument _xmldoc;
		private System.Xml.XmlNamespaceManager _xmlnsMgr;
		
		public ModifyXmlFile(string xmlfile, IDictionary xpathvalues, bool modifyDuringCommit)
		{
			_xmlfile = xmlfile;
			_xpathvalues = xpathvalues;
			_modifyDuringCommit = modifyDuringCommit;
		}

		public ModifyXmlFile(string xmlfile, IDictionary xpathvalues) : this(xmlfile, xpathvalues, false) { }
		public ModifyXmlFile(string xmlfile) : this(xmlfile, null) { }
		public ModifyXmlFile(string xmlfile, string xpath, string value)
			: this(xmlfile)
		{
			Add(xpath, value);
		}

		protected string Xmlfile
		{
			get { return _xmlfile; }
		}

		public void Add(string xpath, string value)
		{
			// The dictionary is created lazily, so a step built with no values can still gain
			// entries before it runs.
			if (_xpathvalues == null) _xpathvalues = new ListDictionary();
			_xpathvalues.Add(xpath, value);
		}

		/// <summary>
		/// When evaluating XPath queries, map this prefix to the given namespace URI.
		/// </summary>
		public ModifyXmlFile WithNamespace(string prefix, string uri)
		{
			_namespaces.Add(prefix, uri);
			return this;
		}

		private static System.Xml.XmlNode FindOrCreateNode(System.Xml.XmlNode context, string xpath,
		                                                   System.Xml.XmlNamespaceManager nsMgr)
		{
			var toCreate = new Stack();
			var p = context.SelectSingleNode(xpath, nsMgr);
			while (p == null)
			{
				int i = xpath.LastIndexOf('/');
				// No '/' is left, so the remaining text is treated as one new child of context
				// itself.
				if (i == -1)
				{
					//We ran out of nodes that we could select with the entire xpath; 
					//therefore the "xpath" must be the name of the node or attribute to create, 
					//and the context is the parent note that must already exist
					toCreate.Push(xpath);
					p = context;
					break;
				} else
				{
					toCreate.Push(xpath.Substring(i + 1));
					xpath = xpath.Substring(0, i);
				}
				p = context.SelectSingleNode(xpath, nsMgr);
			}
			foreach (string x in toCreate)
			{
				Match m;
				// A leading '@' makes an attribute on the current node. Any other segment makes an
				// element, which becomes the parent for the segments that follow.
				if (x[0] == '@')
				{
					var node = p.OwnerDocument.CreateAttribute(x.Substring(1));
					p = p.Attributes.SetNamedItem(node);
				}
				else if ((m = rxQualNode.Match(x)).Success)
				{
					var nodename = m.Groups[1].ToString();
					var attrname = m.Groups[2].ToString();
					var attrvalue = m.Groups[4].ToString();
					var node = p.OwnerDocument.CreateElement(nodename);
					// p moves to the new element, so the attribute from the predicate, and any
					// later segment, are attached to it and not to its parent.
					p = p.AppendChild(node);
					var attr = p.OwnerDocument.CreateAttribute(attrname);
					attr.Value = attrvalue;
					p.Attributes.SetNamedItem(attr);
				}
				else
				{
					var node = p.OwnerDocument.CreateElement(x);
					p = p.AppendChild(node);
				}
			}
			return p;
		}

		/// <summary>
		/// Removes only the first node that matches. Attributes have to be taken out of their owner
		/// element's attribute collection, while other nodes are removed from their parent. Returns
		/// the removed node, or null if nothing matched.
		/// </summary>
		private static System.Xml.XmlNode EliminateNode(System.Xml.XmlNode context, string xpath, System.Xml.XmlNamespaceManager nsMgr)
		{
			var node = context.SelectSingleNode(xpath, nsMgr);
			if (node != null)
			{
				if (node.NodeType == System.Xml.XmlNodeType.Attribute)
				{
					var attr = (System.Xml.XmlAttribute)node;
					node = attr.OwnerElement.Attributes.Remove(attr);
				}
				else
				{
					node = node.ParentNode.RemoveChild(node);
				}
			}
			return node;
		}

		#region InstallStep Members
		
		/// <summary>
		/// Always advances one step, so the progress count stays the same whether the edits happen
		/// now or at commit.
		/// </summary>
		public override void Execute(ProgressMonitor monitor)
		{
			monitor.StepForward();
			if (!_modifyDuringCommit)
			{
				ApplyModifications(monitor);
			}
		}

		/// <summary>
		/// Reloads the file from disk every time it runs, so edits apply to the current contents of
		/// the file.
		/// </summary>
		private void ApplyModifications(ProgressMonitor monitor)
		{
			monitor.Message("Modify " + Xmlfile);
			if (_xpathvalues != null)
			{
				_xmldoc = new System.Xml.XmlDocument();
				_xmldoc.Load(Xmlfile);
				_xmlnsMgr = new System.Xml.XmlNamespaceManager(_xmldoc.NameTable);
				// Namespaces must be registered before any XPath that uses a prefix is evaluated,
				// or the select fails on the unknown prefix.
				foreach (var kvp in _namespaces)
					_xmlnsMgr.AddNamespace(kvp.Key, kvp.Value);

				foreach (DictionaryEntry kv in _xpathvalues)
				{
					if (kv.Value != null)
						FindOrCreateNode(_xmldoc, (string) kv.Key, _xmlnsMgr).Value = (string) kv.Value;
					else
						EliminateNode(_xmldoc, (string) kv.Key, _xmlnsMgr);
				}
			}
		}

		/// <summary>
		/// When edits are deferred, they are applied here, immediately before the save.
		/// </summary>
		public override void Commit(ProgressMonitor monitor)
		{
			if (_modifyDuringCommit)
			{
				ApplyModifications(monitor);
			}
			monitor.StepForward();
			monitor.Message("Save " + Xmlfile);
			if (_xmldoc != null)
			{
				// Resetting the attributes to Normal clears a read-only flag that would otherwise
				// make the save fail.
				File.SetAttributes(Xmlfile, FileAttributes.Normal);
				_xmldoc.Save(Xmlfile);
			}
		}

		/// <summary>
		/// Only the in-memory document was changed, so discarding it is enough.
		/// </summary>
		public override void Rollback(ProgressMonitor monitor)
		{
			monitor.StepBackward();
			monitor.Message("Discard changes to " + Xmlfile);
		}
		#endregion

	}
}
