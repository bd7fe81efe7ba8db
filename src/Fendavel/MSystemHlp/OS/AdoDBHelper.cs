using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Schema;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// ADO.NET helpers of the local databases: table columns, values read from rows, tables loaded
    /// from XML files checked against an XSD, tables kept as binary files, and filtered selections.
    /// </summary>
    public static class AdoDBHelper
    {
        public static DataColumn CreateColumn(string name, Type type, object defaultValue)
        {
            DataColumn column = new DataColumn(name, type);
            column.AllowDBNull = true;
            column.DefaultValue = defaultValue ?? DBNull.Value;
            return column;
        }

        /// <summary>A column whose values must differ from row to row (a key).</summary>
        public static DataColumn CreateUniqueColumn(string name, Type type, object defaultValue)
        {
            DataColumn column = CreateColumn(name, type, defaultValue);
            column.Unique = true;
            return column;
        }

        public static string DBValToString(object value)
        {
            return value == null || value is DBNull ? null : value.ToString();
        }

        public static ulong? DBValToNullableULong(object value)
        {
            return value == null || value is DBNull ? (ulong?)null : Convert.ToUInt64(value);
        }

        public static Uri DBValToUri(object value)
        {
            if (value == null || value is DBNull)
                return null;
            Uri uri = value as Uri;
            if (uri != null)
                return uri;
            return Uri.TryCreate(value.ToString(), UriKind.RelativeOrAbsolute, out uri) ? uri : null;
        }

        /// <summary>
        /// Loads the XML files (names in folder) into one table, typed by the schema file in the
        /// same folder. ERROR_FILE_NOT_FOUND when a file is missing, ERROR_INVALID_DATA when the
        /// data does not fit.
        /// </summary>
        public static SystemErrorCodes LoadXmlsIntoDataTable(string folder, string[] xmlFiles, string schemaFile, ref DataTable table)
        {
            if (string.IsNullOrEmpty(folder) || xmlFiles == null || xmlFiles.Length == 0 || string.IsNullOrEmpty(schemaFile))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            string schemaPath = Path.Combine(folder, schemaFile);
            if (!File.Exists(schemaPath))
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            foreach (string xml in xmlFiles)
            {
                if (!File.Exists(Path.Combine(folder, xml)))
                    return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            }
            try
            {
                DataSet set = new DataSet();
                set.ReadXmlSchema(schemaPath);
                foreach (string xml in xmlFiles)
                    set.ReadXml(Path.Combine(folder, xml), XmlReadMode.IgnoreSchema);
                if (set.Tables.Count == 0)
                    return SystemErrorCodes.ERROR_INVALID_DATA;
                DataTable loaded = set.Tables[0];
                set.Tables.Remove(loaded);
                table = loaded;
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (XmlException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (DataException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (FormatException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
        }

        /// <summary>
        /// Checks the XML files (names in folder) against the XSD schema (a path, or a name in
        /// folder); each finding goes into errors. ERROR_INVALID_DATA when there is any.
        /// </summary>
        public static SystemErrorCodes ValidateXMLs(string folder, string[] xmlFiles, string schemaFile, ref List<string> errors)
        {
            if (errors == null)
                errors = new List<string>();
            if (xmlFiles == null || string.IsNullOrEmpty(schemaFile))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            string schemaPath = Path.IsPathRooted(schemaFile) ? schemaFile : Path.Combine(folder ?? string.Empty, schemaFile);
            if (!File.Exists(schemaPath))
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            List<string> found = errors;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas.Add(null, schemaPath);
                settings.ValidationEventHandler += (sender, e) => found.Add(e.Severity + ": " + e.Message + " (line " + e.Exception?.LineNumber + ")");
                foreach (string xml in xmlFiles)
                {
                    string path = Path.Combine(folder ?? string.Empty, xml);
                    if (!File.Exists(path))
                        return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
                    using (XmlReader reader = XmlReader.Create(path, settings))
                    {
                        while (reader.Read())
                        {
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                found.Add(ex.Message);
            }
            catch (XmlSchemaException ex)
            {
                found.Add(ex.Message);
            }
            return found.Count == 0 ? SystemErrorCodes.ERROR_SUCCESS : SystemErrorCodes.ERROR_INVALID_DATA;
        }

        /// <summary>Loads a table saved by SaveDataTableToBin.</summary>
        public static SystemErrorCodes LoadBinIntoDataTable(string folder, string file, ref DataTable table)
        {
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(file))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            string path = Path.Combine(folder, file);
            if (!File.Exists(path))
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    DataTable loaded = new BinaryFormatter().Deserialize(stream) as DataTable;
                    if (loaded == null)
                        return SystemErrorCodes.ERROR_INVALID_DATA;
                    table = loaded;
                    return SystemErrorCodes.ERROR_SUCCESS;
                }
            }
            catch (SerializationException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (UnauthorizedAccessException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
        }

        /// <summary>Saves the table in binary form (the folder is created when missing).</summary>
        public static SystemErrorCodes SaveDataTableToBin(string folder, string file, DataTable table)
        {
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(file) || table == null)
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            try
            {
                Directory.CreateDirectory(folder);
                // A copy: a table that belongs to a DataSet cannot take its own remoting format.
                DataTable copy = table.Copy();
                copy.RemotingFormat = SerializationFormat.Binary;
                using (FileStream stream = File.Create(Path.Combine(folder, file)))
                {
                    new BinaryFormatter().Serialize(stream, copy);
                }
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (SerializationException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (UnauthorizedAccessException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_CAN_NOT_COMPLETE;
            }
        }

        /// <summary>The rows of the view that match filter (DataView.RowFilter syntax), in the view's sort order, as a new table.</summary>
        public static SystemErrorCodes SelIntoDataTbl(DataView view, string filter, ref DataTable table)
        {
            if (view == null)
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            try
            {
                DataView selection = new DataView(view.Table, filter, view.Sort, DataViewRowState.CurrentRows);
                table = selection.ToTable();
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (EvaluateException)
            {
                return SystemErrorCodes.ERROR_INVALID_DATA;
            }
            catch (SyntaxErrorException)
            {
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
        }
    }
}
