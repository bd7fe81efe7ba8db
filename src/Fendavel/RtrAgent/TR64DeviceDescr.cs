/*
 * Turns a TR-064 device description XML string into a TR64DeviceDescr. The public ParseXml(string)
 * calls StringToXmlDoc, which drops anything before the first "<?xml" and loads an XPath document
 * with DTDs ignored and no resolver. The navigator overload then maps the prefix tr64 to the
 * urn:dslforum-org:device-1-0 namespace and finds root, then device. ParseXmlDevice copies the
 * device's child element texts through XmlNodeToString. Failures are logged through Debugout and
 * reported as a false result; the descriptor then comes back null or partly filled.
 */
using System;
using System.Linq;
using System.Net.Sockets;


namespace Fendavel.RtrAgent
{
    /// <summary>
    /// Holder for the device element texts. A field stays null when its element is absent, and
    /// non-empty values are trimmed.
    /// </summary>
    class TR64DeviceDescr
    {
        public string Type;
        public string FriendlyName;
        public string ManufacturerName;
        public string Description;
        public string ModelName;
        public string ModelNumber;
        public string UniqueDeviceName;
        public string ManufacturerURL;
        public string ModelURL;
    };

    #region class TR64DeviceDescrXMLParser
    class TR64DeviceDescrXMLParser
    {
        // Tag Name Definitions
        static readonly string TAG_TR64_NAMESPACE = "urn:dslforum-org:device-1-0";
        /// <summary>
        /// The prefix only has to match the one used in the TAG_ paths, because it is mapped to the
        /// namespace URI. The XML itself may use a default namespace or any prefix of its own.
        /// </summary>
        static readonly string TAG_TR64_NAMESPACE_ALIAS = "tr64";
        static readonly string TAG_ROOT = TAG_TR64_NAMESPACE_ALIAS + ":" + "root";
        static readonly string TAG_DEVICE = TAG_TR64_NAMESPACE_ALIAS + ":" + "device";
        static readonly string TAG_DEVICETYPE = TAG_TR64_NAMESPACE_ALIAS + ":" + "deviceType";
        static readonly string TAG_FRIENDLYNAME = TAG_TR64_NAMESPACE_ALIAS + ":" + "friendlyName";
        static readonly string TAG_MANUFACTURER = TAG_TR64_NAMESPACE_ALIAS + ":" + "manufacturer";
        static readonly string TAG_MANUFACTURERURL = TAG_TR64_NAMESPACE_ALIAS + ":" + "manufacturerURL";
        static readonly string TAG_MODELDESCRIPTION = TAG_TR64_NAMESPACE_ALIAS + ":" + "modelDescription";
        static readonly string TAG_MODELNAME = TAG_TR64_NAMESPACE_ALIAS + ":" + "modelName";
        static readonly string TAG_MODELNUMBER = TAG_TR64_NAMESPACE_ALIAS + ":" + "modelNumber";
        static readonly string TAG_MODELURL = TAG_TR64_NAMESPACE_ALIAS + ":" + "modelURL";
        static readonly string TAG_UDN = TAG_TR64_NAMESPACE_ALIAS + ":" + "UDN";

        // additional method parameter
        static readonly bool REQUIRED = true;
        static readonly bool OPTIONAL = false;

        /// <summary>
        /// RECOMMENDED has the same value as OPTIONAL, so a missing modelDescription or modelNumber
        /// does not fail the parse.
        /// </summary>
        static readonly bool RECOMMENDED = false;

        /// <summary>
        /// Expects a document navigator; selects root as the document element and device as its
        /// direct child. dev stays null unless device is found.
        /// </summary>
        static bool ParseXml(System.Xml.XPath.XPathNavigator doc, ref TR64DeviceDescr dev)
        {
            bool result = true;
            dev = null; // init out pointer
            if (null == doc)
            {
                Debugout("ParseXml: Invalid parameter doc or docUrl");
                result = false;
            }
            else
            {
                // Iterate over the xml document
                System.Xml.XmlNamespaceManager nmsp = new System.Xml.XmlNamespaceManager(doc.NameTable);
                // Without this mapping the tr64: prefixes in the XPath strings could not be
                // resolved.
                nmsp.AddNamespace(TAG_TR64_NAMESPACE_ALIAS, TAG_TR64_NAMESPACE);
                // iterate over <root> element
                System.Xml.XPath.XPathNavigator rootNav = doc.SelectSingleNode(TAG_ROOT, nmsp);
                if (null == rootNav)
                {
                    Debugout("ParseXml: <root> element not found");
                    result = false; // error
                }
                else
                {
                    System.Xml.XPath.XPathNavigator nextNav = null;
                    // find "device" element in root
                    nextNav = rootNav.SelectSingleNode(TAG_DEVICE, nmsp);
                    if (null == nextNav)
                    {
                        Debugout("ParseXml: root <device> element not found");
                        result = false; // error
                    }
                    else
                    {
                        // ParseXmlDevice assigns dev before reading any field, so a partly filled
                        // descriptor reaches the caller even when this branch sets false.
                        if (false == ParseXmlDevice(nextNav, nmsp, ref dev))
                        {
                            result = false; // error
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the string loads as XML and every required device element is
        /// present. dev receives whatever descriptor was built.
        /// </summary>
        public static bool ParseXml(string strXmlData, ref TR64DeviceDescr dev)
        {
            dev = null;
            bool result;
            // Null or empty input fails before any parsing and leaves dev null.
            if (String.IsNullOrEmpty(strXmlData))
            {
                Debugout("ParseXml: Invalid parameter strXmlData or docUrl");
                result = false;
            }
            else
            {
                // create XML document from string
                System.Xml.XPath.XPathNavigator docNav = null;
                // Text without "<?xml" still yields true here, with docNav null. The navigator
                // overload then fails on the null document.
                result = StringToXmlDoc(strXmlData, ref docNav);
                if (result == false)
                {
                    Debugout(String.Format("ParseXml: Converting xml failed with rc = {0}", result));
                }
                else
                {
                    result = ParseXml(docNav, ref dev);
                    if (result == false)
                    {
                        Debugout(String.Format("ParseXml: Parsing xml failed with rc = {0}", result));
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Builds the descriptor from the device element's children; the result is true only if
        /// every individual read succeeded.
        /// </summary>
        static bool ParseXmlDevice(System.Xml.XPath.XPathNavigator xmlNode, System.Xml.XmlNamespaceManager nsmgr, ref TR64DeviceDescr dev)
        {
            bool result = true;
            bool locresult;
            TR64DeviceDescr lDev = new TR64DeviceDescr();

            // dev and lDev refer to the same object, so writes through either name fill the
            // returned descriptor, even on failure.
            dev = lDev; // init output pointer

            if(null == xmlNode || null == nsmgr)
            {
                Debugout("ParseXmlDevice: bad parameter XmlNode, XmlNamespaceManager or BaseUrl");
                result = false;
            }
            else
            {

                // Required elements are deviceType, friendlyName, manufacturer, modelName and UDN;
                // a missing one turns result false.
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_DEVICETYPE, REQUIRED, ref lDev.Type);
                // Each read runs whatever earlier reads returned. Example: XML lacking only UDN
                // gives false, yet Type, FriendlyName and the other found fields are set.
                result = locresult & result;
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_FRIENDLYNAME, REQUIRED, ref dev.FriendlyName);
                result = locresult & result;
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_MANUFACTURER, REQUIRED, ref dev.ManufacturerName);
                result = locresult & result;
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_MODELDESCRIPTION, RECOMMENDED, ref dev.Description);
                result = locresult & result;
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_MODELNAME, REQUIRED, ref dev.ModelName);
                result = locresult & result;
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_MODELNUMBER, RECOMMENDED, ref dev.ModelNumber);
                result = locresult & result;
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_UDN, REQUIRED, ref dev.UniqueDeviceName);
                result = locresult & result;
                // ManufacturerURL and ModelURL are optional: when absent they stay null and result
                // is unaffected.
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_MANUFACTURERURL, OPTIONAL, ref dev.ManufacturerURL);
                result = locresult & result;
                locresult = XmlNodeToString(xmlNode, nsmgr, TAG_MODELURL, OPTIONAL, ref dev.ModelURL);
                result = locresult & result;
                
                if(false == result)
                {
                    // xmlNode.Value is the concatenated text of all descendants of device, so this
                    // log line can be long.
                    Debugout(String.Format("ParseXmlDevice: 1 or more errors occured while parsing xmlNode = {0}", xmlNode.Value));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false only for bad arguments, a missing required node or a caught exception;
        /// strValue is null whenever no node was read.
        /// </summary>
        static bool XmlNodeToString(System.Xml.XPath.XPathNavigator xmlParentNode, System.Xml.XmlNamespaceManager nsmgr,
                                        string xPath,  bool bRequired, ref string strValue)
        {
            bool result = true;
            strValue = null; // init out pointer

            if (null == xmlParentNode || null == nsmgr || String.IsNullOrEmpty(xPath))
            {
                Debugout("XmlNodeToString: bad parameter XmlNode, XmlNamespaceManager or xPath");
                result = false;
            }
            else
            {
                try
                {
                    String lstrValue;

                    // The path is relative to the parent, so it matches a direct child such as
                    // tr64:modelName under device.
                    System.Xml.XPath.XPathNavigator xmlNode = xmlParentNode.SelectSingleNode(xPath, nsmgr);
                    if (null == xmlNode)
                    {
                        if (bRequired)
                        {
                            Debugout(String.Format("XmlNodeToString: no node retrieved for required xpath = {0}", xPath));
                            result = false;
                        }
                        // else optional element - no action here needed
                    }
                    else
                    {
                        // Value includes the text of descendants. Example: " Box 1 " is stored as
                        // "Box 1", while an empty element stays an empty string rather than null.
                        lstrValue = xmlNode.Value;
                        strValue = lstrValue;
                        if (false == String.IsNullOrEmpty(lstrValue))
                        {
                            strValue = lstrValue.Trim();
                        }
                    }
                }
                catch (System.Xml.XPath.XPathException xe)
                {
                    // An XPathException, such as one from an unresolvable prefix, fails only this
                    // one field.
                    Debugout("XmlNodeToString: Exception " + xe.Message.ToString());
                    result = false;
                }
                catch (Exception e)
                {
                    Debugout("XmlNodeToString: Exception " + e.Message.ToString());
                    result = false;
                }
            }


            return result;
        }

        /// <summary>
        /// Loads the string into a read-only XPathDocument and returns its navigator. Returns false
        /// only for null or empty input or a caught exception.
        /// </summary>
        static bool StringToXmlDoc(string strXml, ref System.Xml.XPath.XPathNavigator doc)
        {
            bool result = true;
            doc = null; // init out pointer
            System.IO.StringReader strRd = null;
            if (string.IsNullOrEmpty(strXml))
            {
                Debugout("StringToXmlDoc: bad parameter strXml");
                result = false;
            }
            else
            {
                try
                {
                    // Case-insensitive, so "<?XML" also matches. Well-formed text without a
                    // declaration is still not loaded.
                    int lStartIdx = strXml.IndexOf("<?xml", StringComparison.OrdinalIgnoreCase);
                    // No declaration: a message is written, but result stays true and doc stays
                    // null.
                    if (lStartIdx < 0)
                    {
                        Object[] args = { };
                        Ouput.WriteLine(String.Format("** ParseXMLData error invalid xml data", args));
                    }
                    else
                    {
                        // begin xml document with first <? recognized in case leading data
                        strXml = strXml.Substring(lStartIdx);
                        // Example: "junk\r\n<?xml version=\"1.0\"?><root/>\r\n" becomes "<?xml
                        // version=\"1.0\"?><root/>". Trim only removes trailing whitespace here,
                        // since the text now starts at "<".
                        strXml = strXml.Trim();
                        strRd = new System.IO.StringReader(strXml);
                        System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                        // DTDs are skipped and no resolver is set, so no external resources named
                        // in the XML are fetched.
                        settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                        settings.XmlResolver = null;
                        // XPathDocument reads the whole input in its constructor, so the navigator
                        // stays usable after the reader is disposed.
                        using (System.Xml.XmlReader xmlRd = System.Xml.XmlReader.Create(strRd, settings))
                        {
                            System.Xml.XPath.XPathDocument mydoc = new System.Xml.XPath.XPathDocument(xmlRd);
                            doc = mydoc.CreateNavigator();
                        }
                    }
                }
                catch (System.ArgumentException ae)
                {
                    // The argument, XML and other exception handlers log alike; each yields false
                    // with doc still null, since doc is assigned last.
                    Debugout("StringToXmlDoc: Exception " + ae.Message.ToString());
                    result = false;
                }
                catch (System.Xml.XmlException xe)
                {
                    Debugout("StringToXmlDoc: Exception " + xe.Message.ToString());
                    result = false;
                }
                catch (Exception e)
                {
                    Debugout("StringToXmlDoc: Exception " + e.Message.ToString());
                    result = false;
                }
                finally
                {
                    // The StringReader is disposed here whether loading succeeded or threw. It is
                    // null when the declaration was missing.
                    if (null != strRd)
                    {
                        strRd.Dispose();
                    }
                }
            }

            return result;
        }

        #region debugout
        /// <summary>
        /// Every parser message goes through Ouput.WriteLine with the fixed prefix "Tr64:
        /// TR64DeviceDescrXMLParser: ".
        /// </summary>
        static void Debugout(String str)
        {
            Ouput.WriteLine(String.Format("Tr64: " + "TR64DeviceDescrXMLParser: {0}", str));
        }
        #endregion
    }
    #endregion
}
