/*
 * Loads, layers, caches and writes XML configuration and data documents and raw files for named
 * components, maps logical storage locations to file paths and picks a storage mode for each path.
 * A read builds a document from an embedded resource, then a global file, then a program-data or
 * user file, and stops at any layer whose root is marked sealed; the result is cached under the
 * lowercased name. A write takes the cached or given document, computes its difference against the
 * embedded-plus-global template and stores only that difference, so the next read's merge rebuilds
 * the full document. Every public entry point first runs the assembly token check, and all file
 * access goes through ELBERENStream in the mode chosen by GetEncryption.
 */
#define DEBUG_OUT
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;

namespace ELBEREN.CoreStorage
{
    /// <summary>
    /// The Core Storage Component.
    /// </summary>
    public static class ELBERENCoreStorage
    {
        /// <summary>
        /// Cache of merged component configurations, keyed by the lowercased, trimmed name. Every
        /// caller gets the same instance, so edits made through SetValue land here and stay until
        /// they are written or the cache is reset.
        /// </summary>
        private static Dictionary<string, XmlDocument> Configurations = new Dictionary<string, XmlDocument>();
        /// <summary>
        /// One cache shared by GetUserConfiguration, GetUser2Configuration and their writers, keyed
        /// by the lowercased name. A name used through both APIs therefore maps to a single entry.
        /// </summary>
        private static Dictionary<string, XmlDocument> UserConfigurations = new Dictionary<string, XmlDocument>();
        /// <summary>
        /// Cache for the GetUser2Datas and WriteUser2Datas pair, keyed like the other caches.
        /// </summary>
        private static Dictionary<string, XmlDocument> UserDatas = new Dictionary<string, XmlDocument>();
        /// <summary>
        /// Held by the Write... methods around the whole load-template, diff and write sequence, so
        /// two writers never interleave these steps or write the same file at once.
        /// </summary>
        private static object File_Lock = new object();

        /// <summary>
        /// Because of the Conditional attribute, the compiler keeps calls to this method, including
        /// evaluation of their arguments, only while DEBUG_OUT is defined, as it is at the top of
        /// the file.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        private static void Debugout(string str)
        {
            WriteLine("CS: " + str);
        }

        [System.Diagnostics.Conditional("DEBUG_OUT")]
        [System.Diagnostics.DebuggerNonUserCode()]
        private static void WriteLine(string str)
        {
            // The prefix joins the thread name, its hash code, "b" for a background thread and "p"
            // for a pool thread. For example, an unnamed pool thread with hash 12 gives "12_bp".
            var thread = System.Threading.Thread.CurrentThread;
            var sb = new System.Text.StringBuilder();
            sb.Append("lorravex<");
            sb.Append(thread.Name);
            sb.Append(thread.GetHashCode().ToString());
            sb.Append("_");
            if (thread.IsBackground) sb.Append("b");
            if (thread.IsThreadPoolThread) sb.Append("p");
            sb.Append("|");
            // The time stamp is minutes and seconds, then milliseconds padded to three digits, for
            // example "07:42." followed by "005".
            sb.Append(DateTime.Now.ToString("mm:ss."));
            sb.Append(DateTime.Now.Millisecond.ToString("000"));
            sb.Append("> ");
            sb.Append(str);
        }

        #region no publics.

        /// <summary>
        /// Compares the public key token of the entry assembly with that of the calling assembly. A
        /// different length or any differing byte counts as a failure, and so does any exception
        /// during the check. On failure it writes the message to the console, aborts the current
        /// thread and throws SecurityException.
        /// </summary>
        private static void CheckAssemblySecurity()
        {
            bool v = false;
            try
            {
                // The lengths are compared first, so the indexed loop below never reads past the
                // end of the shorter token.
                v = System.Reflection.Assembly.GetEntryAssembly().GetName().GetPublicKeyToken().Length == System.Reflection.Assembly.GetCallingAssembly().GetName().GetPublicKeyToken().Length;
                if (v)
                {
                    for (int index = 0; index < System.Reflection.Assembly.GetEntryAssembly().GetName().GetPublicKeyToken().Length; index++)
                    {
                        if (System.Reflection.Assembly.GetEntryAssembly().GetName().GetPublicKeyToken()[index] != System.Reflection.Assembly.GetCallingAssembly().GetName().GetPublicKeyToken()[index])
                        {
                            v = false;
                            break;
                        }
                    }
                }

                if (!v)
                {
                    System.Console.WriteLine("Die Anwendung wird aus Sicherheitsgründen beendet. Grund: Der Anwendungskern ist unsicher.");
                    System.Threading.Thread.CurrentThread.Abort();
                    throw new System.Security.SecurityException("Die Anwendung wird aus Sicherheitsgründen beendet. Grund: Der Anwendungskern ist unsicher.");
                }
            }
            catch (System.Exception e)
            {
                // Every exception lands here, including one raised because GetEntryAssembly
                // returned null in a host without an entry assembly. The outcome is the same as
                // for a token mismatch.
                System.Console.WriteLine(e.Message);
                System.Console.WriteLine("Die Anwendung wird aus Sicherheitsgründen beendet. Grund: Der Anwendungskern ist unsicher.");
                System.Threading.Thread.CurrentThread.Abort();
                throw new System.Security.SecurityException("Die Anwendung wird aus Sicherheitsgründen beendet. Grund: Der Anwendungskern ist unsicher.");
            }
        }

        /// <summary>
        /// Turns newdocument, the template, into the difference that must be stored so that
        /// MergeConfiguration(template, difference) gives document back. It edits the template in
        /// place: attributes and children equal to the document's are removed, changed ones take
        /// the document's content, and ones the document lacks become deletion markers. On return
        /// newdocument holds that difference, or the document itself when the template has no root,
        /// or null when nothing differs.
        /// </summary>
        private static void GetDifference(ref XmlDocument newdocument, XmlDocument document)
        {
            // Identität.
            if (newdocument == document) newdocument = null;
            // Weitere Behandlung .
            if (newdocument == null || newdocument.DocumentElement == null)
            {
                // When the template is the same object as the document, or has no root, the whole
                // document becomes the result. For example, a component with no embedded or global
                // configuration gets its entire document written.
                newdocument = document;
                return;
            }

            // dodiff records whether any difference was kept. If it is still false at the end, the
            // result is null, and WriteDocument then deletes the stored file.
            bool dodiff = false;
            XmlElement target = newdocument.DocumentElement;
            XmlElement source = document == null ? null : document.DocumentElement;

            // Attributeigenschaften.
            List<XmlAttribute> delete = new List<XmlAttribute>();
            // Template attributes whose values equal the document's, ignoring case, are collected
            // and removed only after the loop, because removing them while Attributes is being
            // enumerated would change the collection.
            foreach (XmlAttribute attribute in target.Attributes)
            {
                if (attribute.Name == "xmlns") continue;

                bool exists = source != null && source.HasAttribute(attribute.Name);
                if (exists && source.GetAttribute(attribute.Name).ToLower() == attribute.Value.ToLower())
                {
                    delete.Add(attribute);
                    continue;
                }
                // An attribute the document lacks stays in the difference with an empty value,
                // which MergeConfiguration reads as "remove". For example, template Color="red"
                // with no Color in the document is stored as Color="".
                attribute.Value = exists ? source.GetAttribute(attribute.Name) : "";
                dodiff = true;
            }

            // Attributeigenschaften neue.
            if (source != null)
            {
                // Document attributes the template lacks are copied in. Empty ones are skipped
                // because an empty value would be read as a removal.
                foreach (XmlAttribute attribute in source.Attributes)
                {
                    if (attribute.Name == "xmlns") continue;

                    if (!target.HasAttribute(attribute.Name) && !string.IsNullOrEmpty(attribute.Value))
                    {
                        target.SetAttribute(attribute.Name, attribute.Value);
                        dodiff = true;
                    }
                }
            }

            // Übereinstimmende Attribute löschen.
            foreach (XmlAttribute attribute in delete)
            {
                target.RemoveAttributeNode(attribute);
            }

            // Kinder.
            List<XmlElement> delList = new List<XmlElement>();
            // The child elements are copied into a list first because the loop below replaces
            // nodes in target, which would disturb a live enumeration of ChildNodes.
            List<XmlElement> target_childs = new List<XmlElement>();
            foreach (XmlNode node in target.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.NodeType == XmlNodeType.Comment) continue;
                target_childs.Add(element);
            }

            // Kinder synchronisieren.
            foreach (XmlElement element in target_childs)
            {
                // Element mit Attribut ID ist eindeutig, sonst derzeit als Container gedacht.
                // Container kommen so nicht individuell in den Export.
                // z.B. Kontakte werden kompl. exportiert wenn ein einziger Kontakt sich ändert.
                // Da es auch individuellen Datastorage gibt, ist es einfacher so.
                // und anstatt Diff ist es mehr ein Auge dafür was überhaup im Lokalen Element vorhanden ist.
                XmlAttribute attribute = element.Attributes["ID"];
                // Children are matched by name plus ID. <Item ID="7"> looks for "Item[@ID='7']",
                // while an element without an ID, or with an empty one, looks for
                // "Item[not(@ID)]". SelectSingleNode returns only the first match, so several
                // same-named elements without an ID all pair with the first one.
                string attribute_path = attribute != null && !string.IsNullOrEmpty(attribute.Value) ? string.Format("{0}[@ID='{1}']", element.Name, attribute.Value) : string.Format("{0}[not(@ID)]", element.Name);
                // The number of attributes a bare marker element carries: one for a non-empty ID,
                // otherwise zero.
                int attribute_count = attribute == null || string.IsNullOrEmpty(attribute.Value) ? 0 : 1;
                XmlElement source_child = source == null ? null : source.SelectSingleNode(attribute_path) as XmlElement;
                // A document child that is missing, or bare (no child nodes and no attribute
                // besides its ID), becomes an empty element carrying only the ID.
                // MergeConfiguration removes the matching element when it meets such a bare
                // element, so this records a deletion.
                if (source_child == null || (!source_child.HasChildNodes && source_child.Attributes.Count == attribute_count))
                {
                    // Bei neuen Elementen das Atribut übernehmen, aber kein Diff machen.
                    XmlElement e = newdocument.CreateElement(element.Name);
                    if (attribute_count > 0) e.SetAttribute("ID", attribute.Value);
                    target.ReplaceChild(e, element);
                    dodiff = true;
                    continue;
                }

                // Identität.
                if (ElementsEqual(element, source_child))
                {
                    // Equal children are removed from the difference later. A differing child is
                    // replaced whole by a deep copy of the document's child, with no diff inside
                    // it, so one changed grandchild stores the whole subtree. This matches
                    // MergeConfiguration, which also replaces whole children.
                    delList.Add(element);
                    continue;
                }

                // Ersetzen.
                target.ReplaceChild(newdocument.ImportNode(source_child, true), element);
                dodiff = true;
                continue;
            }

            // Fehlende Nodes.
            if (source != null)
            {
                // Document children with no template counterpart are appended as deep copies,
                // matched by the same name-and-ID path.
                foreach (XmlNode node in source.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element == null || element.NodeType == XmlNodeType.Comment) continue;
                    XmlAttribute attribute = element.Attributes["ID"];
                    string attribute_path = attribute != null && !string.IsNullOrEmpty(attribute.Value) ? string.Format("{0}[@ID='{1}']", element.Name, attribute.Value) : string.Format("{0}[not(@ID)]", element.Name);
                    XmlNode target_child = target.SelectSingleNode(attribute_path);
                    if (target_child == null || !(target_child is XmlElement))
                    {
                        target.AppendChild(newdocument.ImportNode(element, true));
                        dodiff = true;
                    }
                }
            }


            // Equal children are removed only after the pass above. That pass looks them up in
            // target, and had they been gone already, their document counterparts would have been
            // appended as new.
            foreach (XmlElement element in delList)
            {
                target.RemoveChild(element);
            }
            // Wenn sich nichts geändert hat dann keine Änderung vornehmen.
            if (!dodiff)
            {
                // No difference at all: the caller receives null.
                newdocument = null;
            }
        }

        /// <summary>
        /// Deep equality used by GetDifference. It requires equal attribute and child-node counts,
        /// the same direct text, attribute values that match ignoring case, and, for every child
        /// element, a counterpart by name and ID that is itself equal.
        /// </summary>
        private static bool ElementsEqual(XmlElement element1, XmlElement element2)
        {
            // Identität.
            if (element1 == element2) return true;
            if (element1 == null || element2 == null) return false;

            // Syntax gleichheit.
            if (element1.Attributes.Count != element2.Attributes.Count || element1.ChildNodes.Count != element2.ChildNodes.Count) return false;

            // ChildNodes.Count includes text, whitespace and comment nodes, so two elements that
            // differ only by a comment or by whitespace nodes compare as unequal.
            if (DirectText(element1) != DirectText(element2)) return false;

            // Attributeigenschaften.
            foreach (XmlAttribute attribute in element1.Attributes)
            {
                if (attribute.Name == "xmlns") continue;

                // GetAttribute returns an empty string for a missing attribute. An empty attribute
                // here therefore equals a missing one, while "x" against a missing attribute
                // compares "x" with "" and fails.
                string value = element2.GetAttribute(attribute.Name);
                if (string.IsNullOrEmpty(attribute.Value) && !string.IsNullOrEmpty(value) || attribute.Value.ToLower() != value.ToLower())
                    return false;
            }

            // Kinder.
            foreach (XmlNode node in element1.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.NodeType == XmlNodeType.Comment) continue;

                // Element mit Attribut ID ist eindeutig, sonst derzeit als Container gedacht .. z.B. Kontakte.
                XmlAttribute attribute = element.Attributes["ID"];
                string attribute_path = attribute != null && !string.IsNullOrEmpty(attribute.Value) ? string.Format("{0}[@ID='{1}']", element.Name, attribute.Value) : string.Format("{0}[not(@ID)]", element.Name);
                XmlElement source_child = element2.SelectSingleNode(attribute_path) as XmlElement;
                if (source_child == null)
                    return false;

                // Identität.
                if (!ElementsEqual(element, source_child))
                    return false;
            }
            // Reached only when every attribute and every child element matched.
            return true;
        }

        /// <summary>
        /// Concatenates only the text and CDATA nodes directly under the element. Text inside
        /// nested elements is compared by the recursion in ElementsEqual instead.
        /// </summary>
        private static string DirectText(XmlElement element)
        {
            StringBuilder sb = new StringBuilder();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlText || node is XmlCDataSection) sb.Append(node.Value);
            }
            return sb.ToString();
        }
        #endregion

        #region public storage.

        /// <summary>
        /// Bildet einen Speicherort und einen Dateinamen auf einen Dateipfad ab.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Dateiname oder relative Pfad.</param>
        /// <returns>Der abgebildete Dateipfad.</returns>
        public static string MapLocationToPath(ELBERENStorageLocation location, string fileName)
        {
            CheckAssemblySecurity();

            // Each location picks an environment root that MapPath joins with fileName. Any other
            // location value returns fileName unchanged, without mapping.
            switch (location)
            {
                case ELBERENStorageLocation.Root: return MapPath(ELBERENEnvironment.RootPath, fileName);
                case ELBERENStorageLocation.Global: return MapPath(ELBERENEnvironment.ConfigurationPath, fileName);
                case ELBERENStorageLocation.ProgramData: return MapPath(ELBERENEnvironment.ProgramDataPath, fileName);
                case ELBERENStorageLocation.User: return MapPath(ELBERENEnvironment.UserPath, fileName);
                case ELBERENStorageLocation.Temp: return MapPath(ELBERENEnvironment.TempDataPath, fileName);
                default: return fileName;
            }
        }

        /// <summary>
        /// Builds the built-in configuration from manifest resources. A dotted name is taken as a
        /// type name, looked up case-insensitively among the loaded assemblies
        /// (ApplicationException if it is not found), and only its assembly is scanned. A name
        /// without a dot scans every loaded assembly. Several matching resources are combined: the
        /// first becomes the document, and the root children of the others are appended to it.
        /// </summary>
        private static XmlDocument GetEmbeddedConfiguration(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            XmlDocument config = null;
            Assembly[] assemblies = null;
            string ownername = null;
            if (name.IndexOf('.') >= 0)
            {
                // The lookup is case-insensitive because every caller passes a name it has already
                // lowercased.
                assemblies = AppDomain.CurrentDomain.GetAssemblies();
                System.Type ownertype = null;
                foreach (Assembly assembly in assemblies)
                {
                    // Suche den Type.
                    assembly.GetManifestResourceNames();
                    assembly.GetTypes();
                    ownertype = assembly.GetType(name, false, true);
                    if (ownertype == null) continue;
                    break;
                }
                if (ownertype == null) { Debugout("GetEmbeddedConfiguration error to AppEx: Unbekannter Type" + name); throw new ApplicationException(string.Format("Unbekannter Type '{0}'.", name)); }
                // Dann Suche die passende XML.
                ownername = "." + ownertype.Name.ToLower();
                Assembly owner_assembly = ownertype.Assembly;
                // For a type in an emitted assembly, the name and assembly of its base type are
                // used instead. Emitted assemblies are skipped in the resource scan below.
                if (owner_assembly is System.Reflection.Emit.AssemblyBuilder)
                {
                    ownername = "." + ownertype.BaseType.Name.ToLower();
                    owner_assembly = ownertype.BaseType.Assembly;
                }

                // Besonderheit bei SubComponents.
                if (name.ToLower().IndexOf(".subcomponent.") > -1)
                {
                    // Example: "App.Host.SubComponent.Part" gives the host type "App.Host". The
                    // host's assembly is scanned before the part's assembly, so a host resource
                    // becomes the base document and the part's resources are appended to it.
                    int index = name.ToLower().IndexOf(".subcomponent.");

                    string hostname = name.Substring(0, index);

                    assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    System.Type hostclass = null;
                    foreach (Assembly assembly in assemblies)
                    {
                        hostclass = assembly.GetType(hostname, false, true);
                        if (hostclass == null) continue;
                        break;
                    }
                    if (hostclass == null) { Debugout("GetEmbeddedConfiguration error b to AppEx: Unbekannter Type" + hostname); throw new ApplicationException(string.Format("Unbekannter Type '{0}'.", hostname)); }

                    Assembly hostassembly = hostclass.Assembly;
                    assemblies = new Assembly[] { hostassembly, owner_assembly };
                }
                else
                {
                    assemblies = new Assembly[] { owner_assembly };
                }
            }
            else
            {
                assemblies = AppDomain.CurrentDomain.GetAssemblies();
                ownername = "." + name.ToLower();
            }

            // Resources are combined in assembly order and, within an assembly, in the order
            // GetManifestResourceNames returns them.
            foreach (Assembly assembly in assemblies)
            {
                if (assembly is System.Reflection.Emit.AssemblyBuilder) continue;

                string[] names = assembly.GetManifestResourceNames();
                foreach (string resourcename in names)
                {
                    string resourcename_lower = resourcename.ToLower();
                    // Because the suffix begins with a dot, ".inbox" matches "x.inbox" and
                    // "x.inbox.config" but not "x.myinbox.config".
                    if (resourcename_lower.EndsWith(ownername) || resourcename_lower.EndsWith(ownername + ".config"))
                    {
                        using (Stream stream = assembly.GetManifestResourceStream(resourcename))
                        {
                            if (stream != null)
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(stream);
                                if (doc.DocumentElement != null)
                                {
                                    if (config == null)
                                    {
                                        config = doc;
                                    }
                                    else
                                    {
                                        if (doc.DocumentElement != null)
                                        {
                                            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                                            {
                                                // Later matching resources contribute only their
                                                // root's children. Their root attributes are
                                                // dropped.
                                                config.DocumentElement.AppendChild(config.ImportNode(node, true));
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            return config;
        }

        /// <summary>
        /// Overlays overload onto original in place. An overload without a root changes nothing,
        /// and a null original takes the overload object itself. Root attributes are set, or
        /// removed when the overlay value is empty. Each overlay child is matched by name and ID: a
        /// bare element deletes its match, and a non-bare one replaces its match whole, or is
        /// appended if there is no match. For example, &lt;Item ID="3"/&gt; removes Item 3, while
        /// &lt;Item ID="3" Color="red"/&gt; replaces it.
        /// </summary>
        private static void MergeConfiguration(ref XmlDocument original, XmlDocument overload)
        {
            if (overload == null || overload.DocumentElement == null) return;
            if (original == null)
            {
                original = overload;
                return;
            }
            // When original has no root, one named like the overlay's root is created, so that the
            // attributes and children below have somewhere to go.
            if (original.DocumentElement == null) original.AppendChild(original.CreateElement(overload.DocumentElement.Name));
            // Root attributes are applied one by one, so the overlay changes only the attributes
            // it names and leaves the others untouched.
            foreach (XmlAttribute attribute in overload.DocumentElement.Attributes)
            {
                if (attribute.Name == "xmlns") continue;
                if (string.IsNullOrEmpty(attribute.Value))
                {
                    original.DocumentElement.RemoveAttribute(attribute.Name);
                }
                else
                {
                    original.DocumentElement.SetAttribute(attribute.Name, attribute.Value);
                }
            }

            // Only the overlay root's direct children are matched. Anything deeper arrives as part
            // of a whole replaced or appended subtree.
            foreach (XmlNode node in overload.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.NodeType == XmlNodeType.Comment) continue;
                XmlAttribute attribute = element.Attributes["ID"];
                string attribute_path = attribute != null && attribute.Value != "" ? string.Format("{0}[@ID='{1}']", element.Name, attribute.Value) : string.Format("{0}[not(@ID)]", element.Name);
                XmlElement existing = original.DocumentElement.SelectSingleNode(attribute_path) as XmlElement;
                // Counts the attributes a bare marker may carry, the ID and an xmlns. An element
                // with more attributes than that, or with any child node, is content rather than a
                // deletion marker.
                int attribute_count = attribute == null ? 0 : 1;
                if (element.HasAttribute("xmlns")) attribute_count += 1;
                if (existing == null)
                {
                    // A bare element with no counterpart is dropped rather than appended, since
                    // there is nothing for it to delete.
                    if (element.Attributes.Count > attribute_count || element.HasChildNodes)
                        original.DocumentElement.AppendChild(original.ImportNode(element, true));
                }
                else
                {
                    if (element.Attributes.Count <= attribute_count && !element.HasChildNodes) //wenn es keine Attribute und keine Kinder hat, dann löschen.
                        original.DocumentElement.RemoveChild(existing);
                    else
                        original.DocumentElement.ReplaceChild(original.ImportNode(element, true), existing);
                }
            }
        }
        /// <summary>
        /// Overwrites zip and use only for the attributes present on node. Calls made in order from
        /// general to specific nodes therefore let the most specific value win, and a null node
        /// leaves both unchanged.
        /// </summary>
        private static void GetZipAndUseFromNode(ref string zip, ref string use, XmlNode node)
        {
            if (node == null) return;
            foreach (XmlAttribute attr in node.Attributes)
            {
                switch (attr.Name)
                {
                    case "Use": use = attr.Value; break;
                    case "Zip": zip = attr.Value; break;
                }
            }
        }

        /// <summary>
        /// Reads "&lt;short name&gt;.config" from the Global location. For example, "my.mail.inbox"
        /// reads "inbox.config".
        /// </summary>
        private static XmlDocument GetGlobalConfiguration(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            return ReadDocument(ELBERENStorageLocation.Global, GetConfigFilename(name));
        }
        /// <summary>
        /// Program-data layer. For a dotted name the path is built from GetProgramDataPath, which
        /// returns the same root for every type, so a name whose type is not found still gets a
        /// path. ReadDocument maps the path again, and MapPath keeps a path that contains ':' as it
        /// is.
        /// </summary>
        private static XmlDocument GetProgramDataConfiguration(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string filename = GetConfigFilename(name);

            // Der Name kann auch ein Type sein.
            if (name.IndexOf('.') > 0)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                System.Type ownertype = null;
                foreach (Assembly assembly in assemblies)
                {
                    ownertype = assembly.GetType(name, false, true);
                    if (ownertype == null) continue;
                    break;
                }
                filename = MapPath(GetProgramDataPath(ownertype), GetConfigFilename(name));
            }
            return ReadDocument(ELBERENStorageLocation.ProgramData, filename);
        }
        /// <summary>
        /// Same lookup as the program-data configuration, but for the "&lt;short name&gt;.data"
        /// file.
        /// </summary>
        private static XmlDocument GetProgramDataData(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string filename = GetDataFilename(name);

            // Der Name kann auch ein Type sein.
            if (name.IndexOf('.') > 0)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                System.Type ownertype = null;
                foreach (Assembly assembly in assemblies)
                {
                    ownertype = assembly.GetType(name, false, true);
                    if (ownertype == null) continue;
                    break;
                }
                filename = MapPath(GetProgramDataPath(ownertype), GetDataFilename(name));
            }
            return ReadDocument(ELBERENStorageLocation.ProgramData, filename);
        }
        /// <summary>
        /// User layer: the same lookup, but rooted at GetUserPath and read from the User location.
        /// </summary>
        private static XmlDocument GetUserDataConfiguration(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string filename = GetConfigFilename(name);
            // Der Name kann auch ein Type sein.
            if (name.IndexOf('.') > 0)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                System.Type ownertype = null;
                foreach (Assembly assembly in assemblies)
                {
                    ownertype = assembly.GetType(name, false, true);
                    if (ownertype == null) continue;
                    break;
                }
                filename = MapPath(GetUserPath(ownertype), GetConfigFilename(name));
            }
            return ReadDocument(ELBERENStorageLocation.User, filename);
        }

        /// <summary>
        /// Ermittelt die Verschlüsselung für eine Datei.
        /// </summary>
        /// <param name="filename">Der Name der Datei (darf nicht <c>null</c> sein).</param>
        public static ELBERENStorageEncryption GetEncryption(string filename)
        {
            // The rules come from the embedded configuration named "ELBERENCoreStorage". The name
            // has no dot, so every loaded assembly is scanned for it. GetEmbeddedConfiguration
            // does not cache, so the rules are parsed again on each call.
            return GetEncryption(filename, GetEmbeddedConfiguration("ELBERENCoreStorage"));
        }
        /// <summary>
        /// Chooses the storage mode for an absolute path. It classifies the path by root into an
        /// &lt;Encryption ID="..."&gt; section, takes Use and Zip from the best-matching Directory
        /// and File entries under it, parses Use as an enum name and adds GZip when Zip is "GZip".
        /// A path under none of the roots gets None.
        /// </summary>
        public static ELBERENStorageEncryption GetEncryption(string filename, XmlDocument config)
        {
            CheckAssemblySecurity();

            string start; string relative;
            string use = "";
            string zip = "";
            bool emptyuser = false;
            // Roots are tested case-insensitively in a fixed order, and the first matching prefix
            // wins, so Root applies only to paths under none of the others. Temp shares the "User"
            // section but sets emptyuser. The relative part keeps its leading separator: root
            // "c:\app\cfg" and file "c:\app\cfg\mail\a.xml" give "\mail\a.xml".
            if (filename.StartsWith(ELBERENEnvironment.ConfigurationPath, true, System.Globalization.CultureInfo.CurrentCulture)) { start = "Global"; int l = ELBERENEnvironment.ConfigurationPath.Length; relative = filename.Substring(l, filename.Length - l); }
            else if (filename.StartsWith(ELBERENEnvironment.ProgramDataPath, true, System.Globalization.CultureInfo.CurrentCulture)) { start = "ProgramData"; int l = ELBERENEnvironment.ProgramDataPath.Length; relative = filename.Substring(l, filename.Length - l); }
            else if (filename.StartsWith(ELBERENEnvironment.UserPath, true, System.Globalization.CultureInfo.CurrentCulture)) { start = "User"; int l = ELBERENEnvironment.UserPath.Length; relative = filename.Substring(l, filename.Length - l); }
            else if (filename.StartsWith(ELBERENEnvironment.TempDataPath, true, System.Globalization.CultureInfo.CurrentCulture)) { start = "User"; emptyuser = true; int l = ELBERENEnvironment.TempDataPath.Length; relative = filename.Substring(l, filename.Length - l); }
            else if (filename.StartsWith(ELBERENEnvironment.RootPath, true, System.Globalization.CultureInfo.CurrentCulture)) { start = "Root"; int l = ELBERENEnvironment.RootPath.Length; relative = filename.Substring(l, filename.Length - l); }
            else return ELBERENStorageEncryption.None;

            // Each root a file can be classified under needs its own Encryption section. If the
            // section is absent, the call throws ApplicationException.
            XmlNode parentnode = config.SelectSingleNode(@"//Encryption[@ID='" + start + "']");
            if (parentnode == null) { Debugout("GetEncryption error to AppEx: Fehler beim lesen der Konfiguration" + "ELBERENCoreStorage"); throw new ApplicationException(string.Format("Fehler beim lesen der Konfiguration für '{0}'.", "ELBERENCoreStorage")); }

            char[] splitchars = new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar };

            bool found = false;
            // First strategy: a Directory entry with ForAllSubs='True' applies when the segments
            // of its Path appear consecutively anywhere in the relative path, at any depth.
            XmlNodeList childs = parentnode.SelectNodes("child::Directory[@ForAllSubs='True']");
            if (childs.Count != 0)
            {
                // Example: "\mail\inbox\a.xml" splits into [mail, inbox, a.xml], with empty
                // entries removed. A Path of "Mail\Inbox" gives [Mail, Inbox]; it matches at i=0
                // and then at l=1, comparing segments ignoring case.
                string[] sources = relative.Split(splitchars, StringSplitOptions.RemoveEmptyEntries);
                int beststepcount = 0;
                int j, i;
                bool thisnotforall = false;
                foreach (XmlNode node in childs)
                {
                    string[] searches = node.Attributes["Path"].Value.Split(splitchars);
                    thisnotforall = false;
                    // Because thisnotforall is part of the loop condition, the scan stops at the
                    // first position where the whole sequence matches. For a one-segment Path the
                    // inner loop is empty, so matching that single segment is enough.
                    for (i = 0; i < sources.Length && !thisnotforall; i++)
                    {
                        j = 0;
                        if (sources[i].Equals(searches[j], StringComparison.CurrentCultureIgnoreCase))
                        {
                            ++j;
                            thisnotforall = true;
                            for (int l = i + 1; l < i + searches.Length; l++)
                            {
                                thisnotforall = true;
                                if (l >= sources.Length || !sources[l].Equals(searches[j], StringComparison.CurrentCultureIgnoreCase))
                                { thisnotforall = false; break; }
                                ++j;
                            }
                        }
                    }
                    if (thisnotforall)
                    {
                        found = true;
                        // Among the matching entries, the one with the longest Path string wins.
                        // For example, "Mail" (4) loses to "Mail\Inbox" (10). Because the test is
                        // strictly greater, a tie keeps the earlier entry.
                        int l = node.Attributes["Path"].Value.Length;
                        if (l > beststepcount)
                        {
                            parentnode = node;
                            beststepcount = l;
                        }
                    }
                }
                // If no entry matched, parentnode is still the Encryption section, so its own Use
                // and Zip are read here.
                GetZipAndUseFromNode(ref zip, ref use, parentnode);
            }

            if (!found)
            {
                // Second strategy: walk nested Directory entries. filedirname is the file name,
                // e.g. "a.xml", and relativepath has separators trimmed at both ends, e.g.
                // "mail\inbox\a.xml". The walk goes on until only the file name is left.
                string filedirname = Path.GetFileName(relative);
                string relativepath = relative.Trim(splitchars);

                string test;
                XmlNode node = null;
                bool otherfilenametype = false;
                // Each round tries ever shorter prefixes as the Path of a child Directory:
                // "mail\inbox", then "mail". A match becomes the new parent, and relativepath
                // loses that prefix, e.g. "inbox\a.xml". When no prefix matches, LastIndexOf
                // reaches -1 and the walk stops at the current node.
                while (filedirname.Length != relativepath.Length)
                {
                    // Use and Zip are read from every node on the way down, so deeper directories
                    // override shallower ones.
                    GetZipAndUseFromNode(ref zip, ref use, parentnode);
                    test = relativepath;
                    while (node == null)
                    {
                        // A separator at index 0 is treated like none, which ends the search for
                        // this level.
                        int li = test.LastIndexOf(Path.DirectorySeparatorChar);
                        if (li == 0 || li == -1) // alle Steps sind nicht gefunden.
                        {
                            otherfilenametype = true;
                            node = parentnode; // final Test start value.
                            break;
                        }
                        test = test.Substring(0, li);
                        node = parentnode.SelectSingleNode(@"child::Directory[@Path='" + test + "']");
                    }
                    if (otherfilenametype) break;
                    otherfilenametype = false;

                    parentnode = node;
                    node = null;
                    relativepath = relativepath.Substring(test.Length + 1, relativepath.Length - test.Length - 1);
                }
                GetZipAndUseFromNode(ref zip, ref use, parentnode);

                // File entries then override the directory values. First comes an extension
                // wildcard such as FileName="*.xml", then the exact file name, so an exact entry
                // wins over the wildcard.
                node = parentnode.SelectSingleNode(@"child::File[@FileName='*" + Path.GetExtension(relative) + "']");
                GetZipAndUseFromNode(ref zip, ref use, node);

                // The XPath translate lowercases A to Z in the stored FileName, and the file name
                // is lowercased too, so "A.XML" in the rules matches "a.xml".
                node = parentnode.SelectSingleNode(@"child::File[translate(@FileName, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='" + filedirname.ToLower() + "']");
                GetZipAndUseFromNode(ref zip, ref use, node);
            }

            // Some node on the path must have set Use. Enum.Parse throws on an empty string or a
            // name the enum lacks, and it compares names case-sensitively.
            ELBERENStorageEncryption encr = (ELBERENStorageEncryption)Enum.Parse(typeof(ELBERENStorageEncryption), use);
            // A temp-path file whose rules say User gets the Temp mode instead.
            if (encr == ELBERENStorageEncryption.User & emptyuser)//z.B. Temp
                encr = ELBERENStorageEncryption.Temp;
            // Only the exact value "GZip" adds the flag, and it is OR-ed onto the parsed mode.
            if (zip == "GZip")
                encr |= ELBERENStorageEncryption.GZip;
            return encr;
        }

        /// <summary>
        /// Gibt den Programm-Datenspeicher-Stammpfad für den Komponenten Typ zurück.
        /// </summary>
        public static string GetProgramDataPath(Type type)
        {
            // Returns the one program-data root whatever the type.
            CheckAssemblySecurity();

            return ELBERENEnvironment.ProgramDataPath;
        }
        /// <summary>
        /// Gibt den Benutzer-Datenspeicher-Stammpfad für den Komponenten Typ zurück.
        /// </summary>
        public static string GetUserPath(Type type)
        {
            // Returns the one user root whatever the type.
            CheckAssemblySecurity();

            return ELBERENEnvironment.UserPath;
        }

        /// <summary>
        /// A document counts as sealed only when its root's sealed attribute equals "true" ignoring
        /// case and surrounding whitespace, e.g. " True ". Null documents, documents without a root
        /// and any other value count as unsealed.
        /// </summary>
        private static bool IsSealed(XmlDocument doc)
        {
            if (doc == null || doc.DocumentElement == null) return false;
            string sealed_attr = doc.DocumentElement.GetAttribute("sealed");
            return !string.IsNullOrEmpty(sealed_attr) && sealed_attr.ToLower().Trim() == "true";
        }

        /// <summary>
        /// Liest die Konfiguration einer gegebenen Komponente und fügt optionale, von dieser Komponente erzeugte 
        /// Konfigurationen bei (sofern vorhanden). Wenn eine Konfiguration nicht gefunden wird, wird versucht sie 
        /// aus dem Programm-Datenordner zu laden. Wenn auch dort keine Konfiguration gefunden wird, wird eine manuell 
        /// zu erzeugende Konfiguration erstellt.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration gelesen werden soll, hier .</param>
        /// <returns>Gibt <see cref="XmlDocument"/> zurück. Wenn ein Konfigurationselement nicht vorhanden ist, dann wird 
        /// <c>null</c> zurückgegeben.</returns>
        public static XmlDocument GetConfiguration(string name)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(name)) return null;
            // The name is normalized so that "Mail" and " mail " share one cache entry and one
            // document. The resource and file lookups below also receive this lowercased name.
            name = name.ToLower().Trim();
            XmlDocument doc;
            // The lock is held only for the lookup and, further down, the store. Loading runs
            // outside it.
            lock (Configurations)
            {
                if (Configurations.TryGetValue(name, out doc)) return doc; // #Performanz# 14 -> 6
            }
            try
            {
                // Layers, each overriding the one before: embedded, then the global file, then the
                // program-data file. A sealed embedded root stops after the first layer, and a
                // sealed global file stops before the program-data file.
                XmlDocument embedded = GetEmbeddedConfiguration(name);
                doc = embedded;
                if (!IsSealed(embedded))
                {
                    XmlDocument global = GetGlobalConfiguration(name);
                    MergeConfiguration(ref doc, global);
                    if (!IsSealed(global))
                    {
                        XmlDocument datadir = IsSealed(embedded) ? null : GetProgramDataConfiguration(name);
                        MergeConfiguration(ref doc, datadir);
                    }
                }
                // When no layer exists, an empty <Configuration> root is cached. Callers therefore
                // always get a root element, and SetValue can add root attributes to it.
                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.AppendChild(doc.CreateElement("Configuration"));
                }
                lock (Configurations)
                {
                    Configurations[name] = doc;
                }
                return doc;
            }
            catch (Exception e)
            {
                Debugout("GetConfiguration pre ex:" + e.Message);
                // If another thread cached a document for this name in the meantime, that document
                // is returned instead of failing.
                lock (Configurations)
                {
                    if (Configurations.TryGetValue(name, out doc))
                        return doc; // #Performanz# 14 -> 6
                }

                Debugout("GetConfiguration Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Lesen der Konfiguration '{0}'.", name));
            }
        }
        /// <summary>
        /// Same layering as GetConfiguration, but the last layer is the user file and the result
        /// goes into UserConfigurations.
        /// </summary>
        public static XmlDocument GetUserConfiguration(string name)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(name)) return null;
            name = name.ToLower().Trim();
            XmlDocument doc;
            lock (UserConfigurations)
            {
                if (UserConfigurations.TryGetValue(name, out doc)) return doc; // #Performanz# 14 -> 6
            }
            try
            {
                XmlDocument embedded = GetEmbeddedConfiguration(name);
                doc = embedded;
                if (!IsSealed(embedded))
                {
                    XmlDocument global = GetGlobalConfiguration(name);
                    MergeConfiguration(ref doc, global);
                    if (!IsSealed(global))
                    {
                        XmlDocument userdir = IsSealed(embedded) ? null : GetUserDataConfiguration(name);
                        MergeConfiguration(ref doc, userdir);
                    }
                }
                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.AppendChild(doc.CreateElement("Configuration"));
                }
                lock (UserConfigurations)
                {
                    UserConfigurations[name] = doc;
                }
                return doc;
            }
            catch (Exception e)
            {
                Debugout("GetUserConfiguration pre ex:" + e.Message);
                lock (UserConfigurations)
                {
                    if (UserConfigurations.TryGetValue(name, out doc))
                        return doc; // #Performanz# 14 -> 6
                }

                Debugout("GetUserConfiguration Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Lesen der User Konfiguration '{0}'.", name));
            }
        }
        /// <summary>
        /// The cache key comes from name, while the embedded and global layers come from rootname.
        /// The last layer is the program-data file named after name. For example, name "acct1" with
        /// rootname "account" uses "account.config" as the template and overlays "acct1.config".
        /// </summary>
        public static XmlDocument GetUser2Configuration(string name, string rootname)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(rootname)) return null;
            name = name.ToLower().Trim();
            XmlDocument doc;
            lock (UserConfigurations)
            {
                if (UserConfigurations.TryGetValue(name, out doc)) return doc; // #Performanz# 14 -> 6
            }
            rootname = rootname.ToLower().Trim();
            try
            {
                XmlDocument embedded = GetEmbeddedConfiguration(rootname);
                doc = embedded;
                if (!IsSealed(embedded))
                {
                    XmlDocument global = GetGlobalConfiguration(rootname);
                    MergeConfiguration(ref doc, global);
                    if (!IsSealed(global))
                    {
                        XmlDocument userdir = IsSealed(embedded) ? null : GetProgramDataConfiguration(name);
                        MergeConfiguration(ref doc, userdir);
                    }
                }
                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.AppendChild(doc.CreateElement("Configuration"));
                }
                lock (UserConfigurations)
                {
                    UserConfigurations[name] = doc;
                }
                return doc;
            }
            catch (Exception e)
            {
                Debugout("GetUser2Configuration pre ex:" + e.Message);
                lock (UserConfigurations)
                {
                    if (UserConfigurations.TryGetValue(name, out doc))
                        return doc; // #Performanz# 14 -> 6
                }

                Debugout("GetUser2Configuration Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Lesen der User2 Konfiguration '{0}' '{1}'.", name, rootname));
            }
        }
        /// <summary>
        /// Like GetUser2Configuration, but the last layer is the program-data "&lt;short
        /// name&gt;.data" file and the cache is UserDatas.
        /// </summary>
        public static XmlDocument GetUser2Datas(string name, string rootname)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(rootname)) return null;
            name = name.ToLower().Trim();
            XmlDocument doc;
            lock (UserDatas)
            {
                if (UserDatas.TryGetValue(name, out doc)) return doc; // #Performanz# 14 -> 6
            }
            rootname = rootname.ToLower().Trim();
            try
            {
                XmlDocument embedded = GetEmbeddedConfiguration(rootname);
                doc = embedded;
                if (!IsSealed(embedded))
                {
                    XmlDocument global = GetGlobalConfiguration(rootname);
                    MergeConfiguration(ref doc, global);
                    if (!IsSealed(global))
                    {
                        XmlDocument userdir = IsSealed(embedded) ? null : GetProgramDataData(name);
                        MergeConfiguration(ref doc, userdir);
                    }
                }
                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.AppendChild(doc.CreateElement("Configuration"));
                }
                lock (UserDatas)
                {
                    UserDatas[name] = doc;
                }
                return doc;
            }
            catch (Exception e)
            {
                Debugout("GetUser2Datas pre ex:" + e.Message);
                lock (UserDatas)
                {
                    if (UserDatas.TryGetValue(name, out doc))
                        return doc; // #Performanz# 14 -> 6
                }

                Debugout("GetUser2Datas Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Lesen der User2 Daten '{0}' '{1}'.", name, rootname));
            }
        }

        /// <summary>
        /// Gibt die "originale" Konfiguration einer gegebenen Komponente zurück. Eingebettete Konfigurationen oder 
        /// Konfigurationen in Dateien außerhalb des Programmverzeichnisses werden ignoriert.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration zurückgegeben werden soll, hier .</param>
        /// <returns>Gibt <see cref="XmlDocument"/> zurück. Wenn ein Konfigurationselement nicht vorhanden ist, dann wird 
        /// <c>null</c> zurückgegeben.</returns>
        public static XmlDocument GetDefaultConfiguration(string name)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(name)) return null;
            try
            {
                name = name.ToLower().Trim();
                // Embedded layer only, never cached and parsed anew on each call, so changes to
                // the result never reach the cached configuration.
                XmlDocument doc = GetEmbeddedConfiguration(name);

                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.AppendChild(doc.CreateElement("Configuration"));
                }
                return doc;
            }
            catch (Exception e)
            {
                Debugout("GetDefaultConfiguration Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Lesen der Standardkonfiguration '{0}'.", e, name));
            }
        }

        /// <summary>
        /// Setzt die Anwendungskonfiguration zurück.
        /// </summary>
        public static void ResetConfiguration()
        {
            CheckAssemblySecurity();

            try
            {
                // Clears only the component cache; the user caches stay. The next GetConfiguration
                // rebuilds from resources and files, and unsaved in-memory edits are lost.
                lock (Configurations)
                {
                    Configurations.Clear();
                }
            }
            catch (Exception e)
            {
                Debugout("ResetConfiguration Exception to AppEx ex:" + e.Message);
                throw new ApplicationException("Fehler beim Zurücksetzen der Konfiguration.", e);
            }
        }

        /// <summary>
        /// Setzt die Meldungskonfiguration zurück.
        /// </summary>
        public static void ResetMessages()
        {
            CheckAssemblySecurity();

            try
            {
                lock (Configurations)
                {
                    // The lowercase key matches the normalized name GetConfiguration stores, so
                    // "Messages" and "messages" both reload.
                    Configurations.Remove("messages");
                }
            }
            catch (Exception e)
            {
                Debugout("ResetMessages Exception to AppEx ex:" + e.Message);
                throw new ApplicationException("Fehler beim Zurücksetzen der Konfiguration.", e);
            }
        }

        /// <summary>
        /// Schreibt eine Konfiguration. jedoch wird nur das differentiele in das ProgDataFoler geschrieben.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration gesetzt werden soll, hier .</param>
        /// <param name="document">Ein <see cref="XmlDocument"/> welches der Konfiguration entspricht.</param>
        public static void WriteConfiguration(string name, XmlDocument document)
        {
            CheckAssemblySecurity();

            try
            {                
                    if (string.IsNullOrEmpty(name)) return;
                    // Everything from caching the document to writing the file runs under
                    // File_Lock.
                    lock (File_Lock)
                    {
                        if (document == null)
                            document = new XmlDocument();

                    // Neue von den vorgegebenen unterscheiden.
                    name = name.ToLower().Trim();
                    // The given document becomes the cached configuration, so later
                    // GetConfiguration calls return it.
                    lock (Configurations)
                    {
                        Configurations[name] = document;
                    }
                    // The template is embedded plus global only. The program-data layer is left
                    // out because it is the file being rewritten.
                    XmlDocument source = GetEmbeddedConfiguration(name); // Hat es eine Vorlage.
                    if (!IsSealed(source))
                    {
                        XmlDocument global = GetGlobalConfiguration(name);
                        MergeConfiguration(ref source, global);
                    }

                    // A template that is sealed, either by its embedded root or by the merged
                    // global root, refuses the write.
                    if (IsSealed(source))
                    {
                        Debugout("WriteConfiguration to AppEx Konfiguration ist schreibgeschützt.");
                        throw new ApplicationException("Konfiguration ist schreibgeschützt.");
                    }

                    // A template without a root makes GetDifference return the whole document.
                    if (source == null) source = new XmlDocument();
                    // Example: template <Configuration Mode="a"><Item ID="1"
                    // X="1"/></Configuration>, and a document with Mode="b" and no Item 1. The
                    // stored result is <Configuration Mode="b"><Item ID="1"/></Configuration>,
                    // which MergeConfiguration turns back into the document.
                    GetDifference(ref source, document);

                    // Datei finden in der geschrieben werden soll..
                    string filename = GetConfigFilename(name);

                    // Der Name kann auch ein Type sein.
                    if (name.IndexOf('.') > 0)
                    {
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        System.Type ownertype = null;
                        foreach (Assembly assembly in assemblies)
                        {
                            ownertype = assembly.GetType(name, false, true);
                            if (ownertype == null) continue;
                            break;
                        }
                        filename = MapPath(GetProgramDataPath(ownertype), GetConfigFilename(name));
                    }
                    // A null difference reaches WriteDocument as null, which deletes the file.
                    WriteDocument(ELBERENStorageLocation.ProgramData, filename, source);
                }   
                
            }
            catch (Exception e)
            {
                Debugout("WriteConfiguration Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Schreiben der Konfiguration '{0}'.", e, name));
            }
        }
        /// <summary>
        /// Schreibt eine User Konfiguration. jedoch wird nur das differentiele in das ProgDataFoler geschrieben.
        /// </summary>
        public static void WriteUserConfiguration(string name, XmlDocument document)
        {
            CheckAssemblySecurity();

            try
            {
                if (string.IsNullOrEmpty(name)) return;
                lock (File_Lock)
                {
                    if (document == null)
                        document = new XmlDocument();

                    // Neue von den vorgegebenen unterscheiden.
                    name = name.ToLower().Trim();
                    // Same sequence as WriteConfiguration, but against the user cache and the user
                    // location.
                    lock (UserConfigurations)
                    {
                        UserConfigurations[name] = document;
                    }
                    XmlDocument source = GetEmbeddedConfiguration(name); // Hat es eine Vorlage.
                    if (!IsSealed(source))
                    {
                        XmlDocument global = GetGlobalConfiguration(name);
                        MergeConfiguration(ref source, global);
                    }

                    if (IsSealed(source))
                    {
                        Debugout("WriteUserConfiguration to AppEx Konfiguration ist schreibgeschützt.");
                        throw new ApplicationException("Konfiguration ist schreibgeschützt.");
                    }

                    if (source == null) source = new XmlDocument();
                    GetDifference(ref source, document);

                    // Datei finden in der geschrieben werden soll..
                    string filename = GetConfigFilename(name);

                    // Der Name kann auch ein Type sein.
                    if (name.IndexOf('.') > 0)
                    {
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        System.Type ownertype = null;
                        foreach (Assembly assembly in assemblies)
                        {
                            ownertype = assembly.GetType(name, false, true);
                            if (ownertype == null) continue;
                            break;
                        }
                        filename = MapPath(GetUserPath(ownertype), GetConfigFilename(name));
                    }
                    // Written to the User location, the same place GetUserConfiguration reads its
                    // last layer from.
                    WriteDocument(ELBERENStorageLocation.User, filename, source);
                }

            }
            catch (Exception e)
            {
                Debugout("WriteUserConfiguration Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Schreiben der Konfiguration '{0}'.", e, name));
            }
        }
        /// <summary>
        /// Schreibt eine User2 Konfiguration. jedoch wird nur das differentiele in das ProgDataFoler geschrieben.
        /// </summary>
        public static void WriteUser2Configuration(string name, XmlDocument document, string rootname)
        {
            CheckAssemblySecurity();

            try
            {
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(rootname)) return;
                lock (File_Lock)
                {
                    if (document == null)
                        document = new XmlDocument();

                    // Neue von den vorgegebenen unterscheiden.
                    name = name.ToLower().Trim();
                    lock (UserConfigurations)
                    {
                        UserConfigurations[name] = document;
                    }
                    rootname = rootname.ToLower().Trim();
                    // The template comes from rootname, while the file is named after name and
                    // lies in program data, mirroring GetUser2Configuration.
                    XmlDocument source = GetEmbeddedConfiguration(rootname); // Hat es eine Vorlage.
                    if (!IsSealed(source))
                    {
                        XmlDocument global = GetGlobalConfiguration(rootname);
                        MergeConfiguration(ref source, global);
                    }

                    if (IsSealed(source))
                    {
                        Debugout("WriteUser2Configuration to AppEx Konfiguration ist schreibgeschützt.");
                        throw new ApplicationException("User2 Konfiguration ist schreibgeschützt.");
                    }

                    if (source == null) source = new XmlDocument();
                    GetDifference(ref source, document);

                    // Datei finden in der geschrieben werden soll..
                    string filename = GetConfigFilename(name);

                    // Der Name kann auch ein Type sein.
                    if (name.IndexOf('.') > 0)
                    {
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        System.Type ownertype = null;
                        foreach (Assembly assembly in assemblies)
                        {
                            ownertype = assembly.GetType(name, false, true);
                            if (ownertype == null) continue;
                            break;
                        }
                        filename = MapPath(GetProgramDataPath(ownertype), GetConfigFilename(name));
                    }
                    WriteDocument(ELBERENStorageLocation.ProgramData, filename, source);
                }

            }
            catch (Exception e)
            {
                Debugout("WriteUser2Configuration Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Schreiben der User2 Konfiguration '{0}' '{1}'.", e, name, rootname));
            }
        }
        /// <summary>
        /// Schreibt eine User2 Konfiguration. jedoch wird nur das differentiele in das ProgDataFoler geschrieben.
        /// </summary>
        public static void WriteUser2Datas(string name, XmlDocument document, string rootname)
        {
            CheckAssemblySecurity();

            try
            {
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(rootname)) return;
                lock (File_Lock)
                {
                    if (document == null)
                        document = new XmlDocument();

                    // Neue von den vorgegebenen unterscheiden.
                    name = name.ToLower().Trim();
                    lock (UserDatas)
                    {
                        UserDatas[name] = document;
                    }
                    rootname = rootname.ToLower().Trim();
                    // The template comes from rootname. The difference goes into the "<short
                    // name>.data" file, mirroring GetUser2Datas.
                    XmlDocument source = GetEmbeddedConfiguration(rootname); // Hat es eine Vorlage.
                    if (!IsSealed(source))
                    {
                        XmlDocument global = GetGlobalConfiguration(rootname);
                        MergeConfiguration(ref source, global);
                    }

                    if (IsSealed(source))
                    {
                        Debugout("WriteUser2Datas to AppEx Konfiguration ist schreibgeschützt.");
                        throw new ApplicationException("User2 Konfiguration ist schreibgeschützt.");
                    }

                    if (source == null) source = new XmlDocument();
                    GetDifference(ref source, document);

                    // Datei finden in der geschrieben werden soll..
                    string filename = GetDataFilename(name);

                    // Der Name kann auch ein Type sein.
                    if (name.IndexOf('.') > 0)
                    {
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        System.Type ownertype = null;
                        foreach (Assembly assembly in assemblies)
                        {
                            ownertype = assembly.GetType(name, false, true);
                            if (ownertype == null) continue;
                            break;
                        }
                        filename = MapPath(GetProgramDataPath(ownertype), GetDataFilename(name));
                    }
                    // As with the other writers, a null difference deletes the data file.
                    WriteDocument(ELBERENStorageLocation.ProgramData, filename, source);
                }

            }
            catch (Exception e)
            {
                Debugout("WriteUser2Datas Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Schreiben der User2 Konfiguration '{0}' '{1}'.", e, name, rootname));
            }
        }

        /// <summary>
        /// Schreibt ein einzelnes XmlDokument.
        /// </summary>
        public static void WriteDocument(ELBERENStorageLocation location, string fileName, XmlDocument document)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return;

            try
            {
                // The mode is chosen after mapping because GetEncryption needs the absolute path
                // to classify its root.
                fileName = MapLocationToPath(location, fileName);

                // Ermittle ob die Datei verschlüsselt geschrieben werden soll..
                ELBERENStorageEncryption encryption = GetEncryption(fileName);

                // A null document or one without a root deletes the file. GetEncryption has
                // already run by then, so even a delete needs an Encryption section for the path's
                // root.
                if (document == null || document.DocumentElement == null)
                {
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                }
                else
                {
                    string path = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    // The stream applies the chosen mode, and Save writes the XML through it.
                    using (ELBERENStream stream = new ELBERENStream(fileName, encryption))
                    {
                        document.Save(stream);
                    }
                }
            }
            catch (Exception e)
            {
                Debugout("WriteDocument Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Dokument '{0}' in '{1}' konnte nicht geschrieben werden.", e, fileName, location.ToString()));
            }
        }

        /// <summary>
        /// Schreibt die Konfiguration einer gegebenen Komponente. Die Konfiguration darf nicht schreibgeschützt sein.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration gesetzt werden soll, hier .</param>
        public static void WriteConfiguration(string name)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(name)) return;
            name = name.ToLower().Trim();
            lock (Configurations)
            {
                // Only cached names are written, so a configuration that was never loaded, or was
                // reset, is not touched. GetConfiguration then returns the cached instance.
                if (!Configurations.ContainsKey(name)) return;
            }
            // The cached document is diffed against the template and written as the difference.
            WriteConfiguration(name, GetConfiguration(name));
        }
        /// <summary>
        /// Schreibt die User Konfiguration einer gegebenen Komponente. Die Konfiguration darf nicht schreibgeschützt sein.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration gesetzt werden soll, hier .</param>
        public static void WriteUserConfiguration(string name)
        {
            if (string.IsNullOrEmpty(name)) return;
            name = name.ToLower().Trim();
            lock (UserConfigurations)
            {
                // Same check against the user cache. The inner calls run the assembly check.
                if (!UserConfigurations.ContainsKey(name)) return;
            }
            WriteUserConfiguration(name, GetUserConfiguration(name));
        }
        /// <summary>
        /// Schreibt die User2 Konfiguration einer gegebenen Komponente. Die Konfiguration darf nicht schreibgeschützt sein.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration gesetzt werden soll, hier .</param>
        public static void WriteUser2Configuration(string name, string rootname)
        {
            if (string.IsNullOrEmpty(name)) return;
            name = name.ToLower().Trim();
            lock (UserConfigurations)
            {
                // Only name is checked here. rootname is normalized by the inner calls.
                if (!UserConfigurations.ContainsKey(name)) return;
            }
            WriteUser2Configuration(name, GetUser2Configuration(name, rootname), rootname);
        }
        /// <summary>
        /// Schreibt die User2 Daten einer gegebenen Komponente. Die Konfiguration darf nicht schreibgeschützt sein.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration gesetzt werden soll, hier .</param>
        public static void WriteUser2Datas(string name, string rootname)
        {
            if (string.IsNullOrEmpty(name)) return;
            name = name.ToLower().Trim();
            lock (UserDatas)
            {
                // Writes only data that GetUser2Datas or WriteUser2Datas has cached.
                if (!UserDatas.ContainsKey(name)) return;
            }
            WriteUser2Datas(name, GetUser2Datas(name, rootname), rootname);
        }

        /// <summary>
        /// Gibt ein einziges Knotenelement aus und außerhalb der Konfiguration einer gegebenen Komponente zurück. Wird der Bereichs- 
        /// oder der Schlüsselwert nicht gefunden, wird <c>null</c> zurückgegeben.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration zurückgegeben werden soll, hier .</param>
        /// <param name="section">Der Name des Elements der Konfigurationsdatei, optional mit davorstehendem '@' für ein Attribut. Navigation durch Länderadresse (z.B. "Root.Folder.File" oder "@attribname" für Root/@attribname).</param>
        /// <param name="id">Der Wert des zugehörigen Attributs mit dem Namen "ID" kann hier angegeben werden.</param>
        /// <returns>Gibt ein <see cref="XmlNode"/>-Knoten zurück, dies muss aber kein Element sein, möglich auch
        /// @Attribute oder @Text (aus einem Element).</returns>
        public static XmlNode GetElement(string name, string section, string id)
        {
            CheckAssemblySecurity();

            // The document comes from the cache, so returned nodes belong to the cached
            // configuration, and changing them changes it.
            XmlDocument doc = GetConfiguration(name);
            if (doc == null || doc.DocumentElement == null || section == null || section == "")
                return null;

            try
            {
                // Dots become XPath steps: "Mail.Server" becomes "Mail/Server", resolved below the
                // root.
                section = section.Replace('.', '/').Trim();
                // An "@" section addresses only an attribute of the root, e.g. "@Mode". A root
                // without that attribute gives null.
                if (section.StartsWith("@")) return doc.DocumentElement.GetAttributeNode(section.Substring(1));

                // Das Element suchen.
                string path = null;
                // Three ID modes. No ID matches only an element without an ID attribute, "*"
                // matches any element, and any other value matches [@ID='value'], e.g.
                // "Mail/Server[@ID='2']". An ID containing an apostrophe makes the XPath invalid
                // and ends in ApplicationException.
                if (string.IsNullOrEmpty(id))
                {
                    path = string.Format("{0}[not(@ID)]", section);
                }
                else if (id == "*")
                {
                    path = string.Format("{0}", section);
                }
                else
                {
                    path = string.Format("{0}[@ID='{1}']", section, id.Trim());
                }
                // Only the first match is returned, or null when nothing matches.
                return doc.DocumentElement.SelectSingleNode(path);
            }
            catch (Exception e)
            {
                Debugout("GetElement Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Lesen des Konfigurationselements '{0}:{1}.{2}'.", e, name, section, id));
            }
        }

        /// <summary>
        /// Gibt den Inhalt des ersten Knotenelements aus und außerhalb der Konfiguration einer gegebenen Komponente zurück.  Wird der Bereichs- 
        /// oder der Schlüsselwert nicht gefunden, wird <c>null</c> zurückgegeben.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration zurückgegeben werden soll, hier .</param>
        /// <param name="section">Der Name des Elements der Konfigurationsdatei, optional mit davorstehendem '@' für ein Attribut. Navigation durch Länderadresse (z.B. "Root.Folder.File" oder "@attribname" für Root/@attribname) oder mit folgender ID.</param>
        /// <param name="id">Der Wert des zugehörigen Attributs mit dem Namen "ID" kann hier angegeben werden.</param>
        /// <returns>Gibt ein <see cref="string"/> aus der Konfiguration zurück.</returns>
        public static string GetValue(string name, string section, string id)
        {
            CheckAssemblySecurity();

            XmlNode node = GetElement(name, section, id);
            if (node == null)
                return null;

            try
            {
                // InnerText of an element includes the text of all its descendants. For an
                // attribute it is the attribute's value.
                return node.InnerText;
            }
            catch (Exception e)
            {
                Debugout("GetValue Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Lesen des Konfigurationselements '{0}:{1}.{2}'.", e, name, section, id));
            }
        }

        /// <summary>
        /// Gibt den Inhalt des ersten Knoten einer gegebenen Komponente zurück, welcher direkt unterhalb des Rootelements
        /// ist.  Wird der Bereichswert oder der Schlüsselwert nicht gefunden, wird <c>null</c> zurückgegeben.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration zurückgegeben werden soll, hier .</param>
        /// <param name="section">Der Name des Elements der Konfigurationsdatei, = XML-Element, welches als Name
        /// verwendet wird (keine Navigation durch Länderadresse; z.B. "Root\Folder\File").</param>
        /// <returns>Gibt ein <see cref="string"/> aus der Konfiguration zurück.</returns>
        public static string GetValue(string name, string section)
        {
            // A null ID matches only an element that has no ID attribute.
            return GetValue(name, section, null);
        }

        /// <summary>
        /// Schreibt den Inhalt eines Knotenelements innerhalb der Konfiguration einer gegebenen Komponente. 
        /// Ist die Konfiguration schreibgeschützt, wird eine Exception ausgelöst. Ist der jeweilige Bereichs- 
        /// und/oder Schlüsselwert nicht gegeben, wird ein <see cref="ArgumentException"/> ausgelöst.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration gesetzt werden soll, hier .</param> 
        /// <param name="section">Der Name des Elements der Konfigurationsdatei, optional mit davorstehendem '@' 
        /// für ein Attribut. Navigation durch Länderadresse (z.B. "Root.Folder.File" oder "@attribname" für 
        /// Root/@attribname).</param>
        /// <param name="id">Der Wert des zugehörigen Attributs mit dem Namen "ID" kann hier angegeben werden.</param>
        /// <param name="value">Der neue Wert (<c>null</c> löscht den Knotenwert).</param>
        public static void SetValue(string name, string section, string id, string value)
        {
            CheckAssemblySecurity();

            XmlNode node = GetElement(name, section, id);
            try
            {
                // When nothing matches, only a root attribute ("@name") is created. A missing
                // element is not created, and the call returns silently. A null section makes
                // StartsWith throw, which surfaces as ApplicationException.
                if (node == null)
                {
                    XmlDocument doc = GetConfiguration(name);
                    if (doc != null && section.StartsWith("@")) lock (doc) { doc.DocumentElement.SetAttribute(section.Substring(1), value); }
                    return;
                }
                // The change is made in the cached document only. WriteConfiguration(name)
                // persists it as a difference.
                lock (node)
                {
                    if (node is XmlAttribute)
                        ((XmlAttribute)node).Value = value;
                    else
                        node.InnerText = value;
                }
            }
            catch (Exception e)
            {
                Debugout("SetValue Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Setzen des Konfigurationswertes '{0}:{1}.{2}'.", e, name, section, id));
            }
        }

        /// <summary>
        /// Schreibt den Inhalt eines Knotenelements außerhalb der Konfiguration einer gegebenen Komponente. 
        /// Ist die Konfiguration schreibgeschützt, wird eine Exception ausgelöst. Wird der jeweilige Bereichswert 
        /// nicht gefunden, wird ein <see cref="ArgumentException"/> ausgelöst.
        /// </summary>
        /// <param name="name">Der Name der Komponente, dessen Konfiguration gesetzt werden soll, hier .</param> 
        /// <param name="section">Der Name des Elements der Konfigurationsdatei, optional mit davorstehendem '@' 
        /// für ein Attribut. Navigation durch Länderadresse (z.B. "Root.Folder.File" oder "@attribname" für 
        /// Root/@attribname).</param>
        /// <param name="value">Der neue Wert (<c>null</c> löscht den Knotenwert).</param>
        public static void SetValue(string name, string section, string value)
        {
            SetValue(name, section, null, value);
        }

        /// <summary>
        /// Kopiert eine Datei um (Klartextdateinamen).
        /// </summary>
        /// <param name="source">Die Quelldatei (darf nicht <c>null</c> sein).</param> 
        /// <param name="destination">Die Zieldatei (darf nicht <c>null</c> sein).</param>
        public static void Copy(string source, string destination)
        {
            FileInfo fi = new FileInfo(destination);
            if (!fi.Directory.Exists)
            {
                Directory.CreateDirectory(fi.Directory.FullName);
            }
            // The destination's mode comes from its path, and the same mode is passed to the
            // overload for both files.
            Copy(source, destination, GetEncryption(destination));
        }

        /// <summary>
        /// Kopiert eine Datei um (Klartextdateinamen).
        /// </summary>
        /// <param name="source">Die Quelldatei (darf nicht <c>null</c> sein).</param> 
        /// <param name="destination">Die Zieldatei (darf nicht <c>null</c> sein).</param>
        /// <param name="encryption">Die Zielverschlüsselung bei der angegeben werden muss..</param>
        public static void Copy(string source, string destination, ELBERENStorageEncryption encryption)
        {
            CheckAssemblySecurity();

            FileInfo fi = new FileInfo(destination);
            if (!fi.Directory.Exists)
            {
                Directory.CreateDirectory(fi.Directory.FullName);
            }

            // The source is opened in the destination's mode, with the third constructor argument
            // set to false.
            using (ELBERENStream inputstream = new ELBERENStream(source, encryption, false))
            {
                using (ELBERENStream outputstream = new ELBERENStream(destination, encryption))
                {
                    // The whole content is read into memory and then written in a single call.
                    byte[] bytes = inputstream.ReadAllBytes();
                    outputstream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// Liest ein DataSet von einem gegebenen Typ aus einer Datei oder einem HTTP-Pfad. Das DataSet kann sowohl
        /// im XML- als auch im SOAP-Format vorliegen.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Pfad zur Datei (darf nicht <c>null</c> sein).</param>
        /// <param name="dataSetType">Der vollständige Name des Typs des DataSet (z.B. Mitglieder.Mitglieder), darf
        /// nicht <c>null</c> sein.</param>
        /// <returns>Gibt ein <see cref="DataSet"/> zurück. Wenn die Datei nicht gefunden wird, wird <c>null</c> 
        /// zurückgegeben.</returns>
        public static DataSet ReadDataSet(ELBERENStorageLocation location, string fileName, string dataSetType)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return null;

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            System.Type theType = null;
            foreach (Assembly assembly in assemblies)
            {
                // The first loaded assembly that has the type, compared case-insensitively,
                // decides. With no match the result is null.
                theType = assembly.GetType(dataSetType, false, true);
                if (theType == null) continue;
                return ReadDataSet(location, fileName, theType);
            }
            return null;
        }

        /// <summary>
        /// Liest ein DataSet aus einer Datei oder einem HTTP-Pfad. Das DataSet kann sowohl im XML- als auch im 
        /// SOAP-Format vorliegen.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Pfad zur Datei (darf nicht <c>null</c> sein).</param>
        /// <param name="dataSetType">Der Typ unter der Datei gespeichert ist oder irgendeiner Typ, 
        /// falls mehrere Datensets unter dem angegebenen Namen gespeichert sind.</param>
        /// <returns>Gibt ein <see cref="DataSet"/> zurück. Wenn die Datei nicht gefunden wird oder kein Typ 
        /// angegeben ist, wird <c>null</c> zurückgegeben.</returns>
        public static DataSet ReadDataSet(ELBERENStorageLocation location, string fileName, Type dataSetType)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return null;
            try
            {
                fileName = MapLocationToPath(location, fileName);

                // Ermittle ob die Datei verschlüsselt gelesen werden soll..
                ELBERENStorageEncryption encryption = GetEncryption(fileName);

                if (!File.Exists(fileName) && !fileName.StartsWith("http://"))
                    return null;

                DataSet dataSet = null;
                // With a null type nothing is read, and the result is null.
                if (dataSetType != null) // Eigener Typ.
                {
                    // A type that is not a DataSet yields null from the as-cast. The read then
                    // fails and surfaces as ApplicationException.
                    DataSet typeddataset = Activator.CreateInstance(dataSetType) as DataSet;

                    bool issoap = false;
                    using (ELBERENStream inputstream = new ELBERENStream(fileName, encryption))
                    {
                        typeddataset.ReadXml(inputstream);
                        issoap = inputstream.IsSoap;
                    }

                    dataSet = typeddataset; 

                    // Wenn SOAP zusätzlich als SOAP einlesen..
                    if (issoap)
                    {
                        // When the stream reports SOAP after the XML read, the file is opened
                        // again and deserialized with SoapFormatter, and that result replaces the
                        // typed DataSet.
                        SoapFormatter formatter = new SoapFormatter();
                        using (ELBERENStream inputstream = new ELBERENStream(fileName, encryption))
                        {
                            dataSet = (DataSet)formatter.Deserialize(inputstream);
                        }
                    }
                }
                return dataSet;
            }
            catch (FileNotFoundException)
            {
                // A file that disappears between the check and the open also gives null. Key and
                // header errors become a plain Exception with their own message; everything else
                // becomes ApplicationException. Each keeps the original as its inner exception.
                return null;
            }
            catch (ELBERENWrongKeyException e)
            {
                Debugout("ReadDataSet Exception to AppEx ex:" + e.Message);
                throw new Exception(string.Format("Die Datei '{0}' kann nicht entschlüsselt werden.", fileName), e);
            }
            catch (ELBERENFileHeaderBrokenException e)
            {
                Debugout("ReadDataSet Exception to AppEx ex:" + e.Message);
                throw new Exception(string.Format("Die Datei '{0}' ist beschädigt und kann nicht geöffnet werden.", fileName), e);
            }
            catch (Exception e)
            {
                Debugout("ReadDataSet Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("DataSet '{0}' nicht gefunden.", fileName), e);
            }
        }

        /// <summary>
        /// Liest ein binäres Dokument aus einer Datei oder einem HTTP-Pfad.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Pfad zur Datei (darf nicht <c>null</c> sein).</param>
        /// <returns>Gibt den differenziellen Inhalt <see cref="byte"/>-Array, welches das das Dokument repräsentiert, zurück. Wenn die 
        /// Datei nicht gefunden wird, wird <c>null</c> zurückgegeben.</returns>
        public static byte[] ReadData(ELBERENStorageLocation location, string fileName)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return null;
            // The path is mapped here and again in the overload. MapPath keeps a path that
            // contains ':' as it is.
            fileName = MapLocationToPath(location, fileName);
            GetEncryption(fileName);
            return ReadData(location, fileName, GetEncryption(fileName));
        }

        /// <summary>
        /// Liest ein binäres Dokument aus einer Datei oder einem HTTP-Pfad.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Pfad zur Datei (darf nicht <c>null</c> sein).</param>
        /// <returns>Gibt den differenziellen Inhalt <see cref="byte"/>-Array, welches das das Dokument repräsentiert, zurück. Wenn die 
        /// Datei nicht gefunden wird, wird <c>null</c> zurückgegeben.</returns>
        public static byte[] ReadData(ELBERENStorageLocation location, string fileName, ELBERENStorageEncryption encryption)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return null;
            try
            {
                fileName = MapLocationToPath(location, fileName);
                if (!File.Exists(fileName) && !fileName.StartsWith("http://"))
                    return null;
                using (ELBERENStream stream = new ELBERENStream(fileName, encryption))
                {
                    // The whole file is returned, decoded by the stream in the given mode.
                    return stream.ReadAllBytes();
                }
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            catch (ELBERENWrongKeyException e)
            {
                Debugout("ReadData Exception to AppEx ex:" + e.Message);
                throw new Exception(string.Format("Die Datei '{0}' kann nicht entschlüsselt werden.", fileName), e);
            }
            catch (ELBERENFileHeaderBrokenException e)
            {
                Debugout("ReadData Exception to AppEx ex:" + e.Message);
                throw new Exception(string.Format("Die Datei '{0}' ist beschädigt und kann nicht geöffnet werden.", fileName), e);
            }
            catch (Exception e)
            {
                Debugout("ReadData Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Dokument '{0}' nicht gefunden.", fileName), e);
            }
        }
        /// <summary>
        /// Schreibt ein DataSet in eine Datei oder einen HTTP-Pfad. Das DataSet muss im XML-Format vorliegen.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Pfad zur Datei (darf nicht <c>null</c> sein).</param>
        /// <param name="dataSet">Das DataSet (oder <c>null</c> zum löschen).</param>
        public static void WriteDataSet(ELBERENStorageLocation location, string fileName, DataSet dataSet)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return;

            try
            {
                fileName = MapLocationToPath(location, fileName);
                // A null DataSet deletes the file.
                if (dataSet == null)
                {
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                }
                else
                {
                    // The directory is created when needed before the stream opens the file.
                    string path = Path.GetDirectoryName(fileName);
                    // Ermittle ob die Datei verschlüsselt geschrieben werden soll..
                    ELBERENStorageEncryption encryption = GetEncryption(fileName);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    using (ELBERENStream outputstream = new ELBERENStream(fileName, encryption))
                    {
                        // WriteXml without a mode argument writes the data without its schema, so
                        // reading back needs the typed DataSet that defines it.
                        dataSet.WriteXml(outputstream);
                    }
                }
            }
            catch (Exception e)
            {
                Debugout("WriteDataSet Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("DataSet '{0}' in '{1}' konnte nicht erstellt werden.", fileName, location.ToString()), e);
            }
        }

        /// <summary>
        /// Schreibt ein binäres Dokument in eine Datei oder einen HTTP-Pfad.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Pfad zur Datei (darf nicht <c>null</c> sein).</param>
        /// <param name="binaryData">Die Binärdaten als <see cref="byte"/>-Array (oder <c>null</c> zum löschen).</param>
        public static void WriteData(ELBERENStorageLocation location, string fileName, byte[] binaryData)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return;

            fileName = MapLocationToPath(location, fileName);

            // Ermittle ob die Datei verschlüsselt geschrieben werden soll..
            ELBERENStorageEncryption encryption = GetEncryption(fileName);
            // The mode comes from the mapped path. The overload maps it again, which keeps a path
            // containing ':' as it is.
            WriteData(location, fileName, binaryData, encryption);
        }

        /// <summary>
        /// Schreibt ein binäres Dokument in eine Datei oder einen HTTP-Pfad.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Pfad zur Datei (darf nicht <c>null</c> sein).</param>
        /// <param name="binaryData">Die Binärdaten als <see cref="byte"/>-Array (oder <c>null</c> zum löschen).</param>
        public static void WriteData(ELBERENStorageLocation location, string fileName, byte[] binaryData, ELBERENStorageEncryption encryption)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return;

            try
            {
                fileName = MapLocationToPath(location, fileName);
                // A null array deletes the file, while an empty array writes a file with no
                // payload.
                if (binaryData == null)
                {
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                }
                else
                {
                    string path = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    using (ELBERENStream stream = new ELBERENStream(fileName, encryption))
                    {
                        stream.Write(binaryData, 0, binaryData.Length);
                        // Flush runs before the stream is disposed.
                        stream.Flush();
                    }
                }
            }
            catch (Exception e)
            {
                Debugout("WriteData Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Datei '{0}' in '{1}' konnte nicht geschrieben werden.", fileName, location.ToString()), e);
            }
        }

        /// <summary>
        /// Gibt den Konfigurationsdateinamen für eine gegebene Komponente zurück.
        /// </summary>
        /// <param name="ownertypename">Der Name der Komponente, hier .</param>
        /// <returns>Der relative Konfigurationsdatename.</returns>
        public static string GetConfigFilename(string ownertypename)
        {
            CheckAssemblySecurity();

            // Keeps only the text after the last dot. "My.Mail.Inbox" gives "Inbox.config", and a
            // name without a dot simply gets ".config". A null name throws here.
            int index = ownertypename.LastIndexOf('.');
            if (index >= 0) ownertypename = ownertypename.Substring(index + 1);
            ownertypename += ".config";
            return ownertypename;
        }
        /// <summary>
        /// Gibt den Datendateinamen für eine gegebene Komponente zurück.
        /// </summary>
        /// <param name="ownertypename">Der Name der Komponente, hier .</param>
        /// <returns>Der relative Datendateiname.</returns>
        public static string GetDataFilename(string ownertypename)
        {
            CheckAssemblySecurity();

            // Same rule with ".data". For example, "acct1" gives "acct1.data".
            int index = ownertypename.LastIndexOf('.');
            if (index >= 0) ownertypename = ownertypename.Substring(index + 1);
            ownertypename += ".data";
            return ownertypename;
        }

        /// <summary>
        /// Mappt virtuelle Dateipfade zu direkten Dateipfaden im Dateisystem. Wenn path kein Root-Verzeichnis enthält, dann wird rootpath als 
        /// Basisverzeichnis verwendet. Wenn path ein Laufwerk enthält, dann wird path verwendet. Ist rootpath leer, 
        /// so wird der Programm-Stammpfad verwendet.
        /// </summary>
        /// <param name="rootpath">Der Pfad der Directories oder Null für den Programm-Stammpfad.</param>
        /// <param name="path">Der Pfad der Datei, also kompletter oder relativer Pfad.</param>
        public static string MapPath(string rootpath, string path)
        {
            CheckAssemblySecurity();

            try
            {
                // An empty root falls back to the program root.
                if (string.IsNullOrEmpty(rootpath)) // Kein Rootpfad gesetzt, also Default:
                    rootpath = ELBERENEnvironment.RootPath;

                string p = "";
                path = path != null ? path.Trim() : "";
                // Examples with root "C:\App": "" gives the root; "\x.xml" and "/x.xml" are
                // appended directly; "D:\y.xml" contains ':' and is used as is; "cfg/a.xml" gets a
                // backslash in between. A root already ending in a separator is joined without
                // adding another.
                if (path == "") { p = rootpath; }
                else if (path.StartsWith("\\") || path.StartsWith("/")) { p = rootpath + path; }
                else if (path.IndexOf(':') >= 0) { p = path; }
                else if (rootpath.EndsWith("\\") || rootpath.EndsWith("/"))
                {
                    if (path.StartsWith("\\") || path.StartsWith("/")) { p = rootpath + path.Substring(1); }
                    else { p = rootpath + path; }
                }
                else { p = rootpath + "\\" + path; }

                // The result is always lowercase with backslashes, e.g. "c:\app\cfg\a.xml".
                // GetEncryption compares root prefixes ignoring case, so the result still matches
                // the environment roots.
                return p.ToLower().Replace('/', '\\');
            }
            catch (Exception e)
            {
                Debugout("MapPath Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Fehler beim Mappen der Pfade '{0}' und '{1}'.", e, rootpath, path));
            }
        }

        /// <summary>
        /// Liest ein XML-Dokument aus einer Datei oder einem HTTP-Pfad.
        /// </summary>
        /// <param name="location">Der Speicherort (Programm, Programmdaten, Benutzerdaten, ...).</param>
        /// <param name="fileName">Der Dateipfad.</param>
        /// <returns>Gibt ein <see cref="XmlDocument"/> zurück. Wenn die Datei nicht gefunden wird, wird <c>null</c> 
        /// zurückgegeben.</returns>
        public static XmlDocument ReadDocument(ELBERENStorageLocation location, string fileName)
        {
            CheckAssemblySecurity();

            if (string.IsNullOrEmpty(fileName)) return null;
            try
            {
                fileName = MapLocationToPath(location, fileName);
                if (!File.Exists(fileName) && !fileName.StartsWith("http://"))
                {
                    return null;
                }

                // Ermittle ob die Datei verschlüsselt gelesen werden welche..
                ELBERENStorageEncryption encryption = GetEncryption(fileName);

                XmlDocument doc = new XmlDocument();
                using (ELBERENStream stream = new ELBERENStream(fileName, encryption))
                {
                    // The document is parsed through an XmlReader over the stream, which decodes
                    // the chosen mode.
                    doc.Load(XmlReader.Create(stream));
                }
                // A document without a root element gives null, the same as a missing file, so
                // callers never receive a rootless document.
                return doc != null && doc.DocumentElement != null ? doc : null;
            }
            catch (FileNotFoundException)
            {
                // A file removed between the check and the open also counts as not found.
                return null;
            }
            catch (ELBERENWrongKeyException e)
            {
                Debugout("ReadDocument Exception to AppEx ex:" + e.Message);
                throw new Exception(string.Format("Die Datei '{0}' kann nicht entschlüsselt werden.", e, fileName));
            }
            catch (ELBERENFileHeaderBrokenException e)
            {
                Debugout("ReadDocument Exception to AppEx ex:" + e.Message);
                throw new Exception(string.Format("Die Datei '{0}' ist beschädigt und kann nicht geöffnet werden.", e, fileName));
            }
            catch (Exception e)
            {
                Debugout("ReadDocument Exception to AppEx ex:" + e.Message);
                throw new ApplicationException(string.Format("Dokument '{0}' nicht gefunden oder ungenügende Zugriffsrechte.", e, fileName));
            }
        }
        #endregion
    }
}
