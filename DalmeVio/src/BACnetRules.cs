/*
 * Loads a rule file as XML and validates it against the schemas it declares, either inline or by
 * location, then answers XPath queries for server, client and per-object property nodes.
 * Validation problems go only to the log and to two counters. Open returns false when the file is
 * missing or when any validation error has been counted.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

using log4net;
using System.IO;

namespace DalmeVio
{
	public class BACnetRules
	{
		/// <param name="bnpFileName">path to bnp file</param>
		/// <returns>false if a fatal error occured</returns>
		public bool Open(string bnpFileName)
		{
			// The document is created before the existence check, so after Open fails on a missing
			// file the getters return empty node lists rather than null.
			doc = new XmlDocument();
			log.Info("loading rules from " + bnpFileName);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ValidationType = System.Xml.ValidationType.Schema;
			settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ProcessInlineSchema;
			settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ProcessSchemaLocation;
			settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;
			settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

			if (!File.Exists(bnpFileName))
			{
				log.Error("Cannot open rule file: " + Path.GetFullPath(bnpFileName));
				return false;
			}

			XmlReader reader = XmlReader.Create(bnpFileName, settings);
			doc.Load(reader);
			return cntErrors == 0;
		}

		public XmlNodeList GetServerProperties()
		{
			if (doc == null)
				return null;
			string path = string.Format("PropertySetup/ServerDevice/Property");
			return doc.SelectNodes(path);
		}

		public XmlNodeList GetClientProperties()
		{
			if (doc == null)
				return null;
			string path = string.Format("PropertySetup/ClientDevice/Property");
			return doc.SelectNodes(path);
		}

		public XmlNodeList GetServerObjectProperties(string shortcut)
		{
			if (doc == null)
				return null;
			// Object and client property nodes sit under the same Object element, selected by its
			// Shortcut child. The paths are relative to the document, so the root element must be
			// PropertySetup.
			string path = string.Format("PropertySetup/ObjList/Object[Shortcut='{0}']/Property", shortcut);
			return doc.SelectNodes(path);
		}

		public XmlNodeList GetClientObjectProperties(string shortcut)
		{
			if (doc == null)
				return null;
			string path = string.Format("PropertySetup/ObjList/Object[Shortcut='{0}']/ClientProperty", shortcut);
			return doc.SelectNodes(path);
		}

		// Display any warnings or errors.
		private void ValidationCallBack(object sender, ValidationEventArgs e)
		{
			// Warnings are counted but do not make Open fail.
			if (e.Severity == XmlSeverityType.Warning)
			{
				log.Warn("Warning: Matching schema not found.  No validation occurred." + e.Message);
				cntWarnings++;
			}
			else
			{
				log.Error("Validation error: " + e.Message);
				cntErrors++;
			}
		}

		private static readonly ILog log = log4net.LogManager.GetLogger(typeof(BACnetRules));
		private XmlDocument doc;
		private int cntErrors;
		private int cntWarnings;
	}
}
