/*
 * Keeps a list of ErrorInformation entries that survives restarts. After every addition the whole
 * list is binary-serialized to a file, and it is read back when the object is constructed. Both
 * constructors share the same loading path: an existing file is deserialized, and otherwise an
 * empty FixedSizeLinkedList built with max_size is used. Any failure while loading leaves an empty
 * list, so the object always has one. File and serialization errors of the expected kinds are
 * swallowed by generalized_exceptionhandler. Readers use the List property, which returns
 * _list.Clone(), and are told of each addition through PropertyChanged with "List".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Security;

namespace ObmeRia.Model
{
    public class PersistentErrorList<T> : INotifyPropertyChanged
    {
        #region Members
        // Variables
        private volatile uint _max_size;    // max. number of elements
        private string _filename;               // File to Load/Save persistent data
        private FileInfo _fileInfo;             // For locking filestream on access

        // Properties
        
        private FixedSizeLinkedList<ErrorInformation<T>> _list;          // containt the data for list-property
        public LinkedList<ErrorInformation<T>> List 
        {
            get
            {
                return _list.Clone();
            }
        }

        IFormatter _serializer;
        public event PropertyChangedEventHandler PropertyChanged;

        private object _listLock = new object();
        #endregion

        #region Constructors
        /// <summary>
        /// PathName only decides which directory is created beforehand; the file itself is opened
        /// from filename exactly as given. An IOException while creating the directory is ignored.
        /// </summary>
        public PersistentErrorList(uint max_size, string filename, string PathName)
        {
            DirectoryInfo di = new DirectoryInfo(PathName);

            try
            {
                if (!di.Exists)
                    di.Create();
            }
            catch (IOException)
            { }

            // This check runs after the directory is created, so a null or empty filename still
            // leaves that directory in place before ArgumentException is thrown.
            if (filename == null || string.Empty == filename)
                throw new ArgumentException();

            _max_size = max_size;
            _filename = filename;
            _serializer = new BinaryFormatter();

            try
            {
                _fileInfo = new FileInfo(filename);

                if (_fileInfo.Exists)
                {
                    using (FileStream fileStream = _fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        lock (_listLock)
                        {
                            // If the file holds any other type, this cast fails with
                            // InvalidCastException, and the catch below falls back to an empty
                            // list.
                            _list = (FixedSizeLinkedList<ErrorInformation<T>>)_serializer.Deserialize(fileStream);
                        }
                        fileStream.Close();
                    }
                }
                else 
                {
                    lock (_listLock)
                    {
                        _list = new FixedSizeLinkedList<ErrorInformation<T>>(max_size);
                    }
                }

            }
            catch (Exception e)
            {
                // The list is only replaced when loading never assigned it, so a successfully
                // loaded list is kept even if a later step threw.
                if (_list == null)
                {
                    _list = new FixedSizeLinkedList<ErrorInformation<T>>(max_size);
                }
                // Known exception types are swallowed here. Any other type is rethrown from the
                // handler and makes the constructor fail.
                generalized_exceptionhandler(e);
            }
        }

        public PersistentErrorList(uint max_size, string filename)
        {
            if (filename == null || string.Empty == filename)
                throw new ArgumentException();

            _max_size = max_size;
            _filename = filename;
            _serializer = new BinaryFormatter();

            try
            {
                _fileInfo = new FileInfo(filename);

                if (_fileInfo.Exists)
                {
                    using (FileStream fileStream = _fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        lock (_listLock)
                        {
                            _list = (FixedSizeLinkedList<ErrorInformation<T>>)_serializer.Deserialize(fileStream);
                        }
                        fileStream.Close();
                    }
                }
                else
                {
                    lock (_listLock)
                    {
                        _list = new FixedSizeLinkedList<ErrorInformation<T>>(max_size);
                    }
                }

            }
            catch (Exception e)
            {
                if (_list == null)
                {
                    _list = new FixedSizeLinkedList<ErrorInformation<T>>(max_size);
                }
                generalized_exceptionhandler(e);
            }
        }


        #endregion

        #region Methods
            
        public void Add(ErrorInformation<T> elem)
        {
            // Each addition rewrites the whole list to the file and only then notifies listeners.
            // A handler reacting to "List" therefore runs after the save attempt, even if
            // serialization failed and was swallowed.
            _list.Add(elem);
            SerializeToDisk();

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("List"));
        }
        #endregion

        #region internals

        private void SerializeToDisk()
        {
            lock (_listLock)
            {
                using (FileStream fileStream = _fileInfo.Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
                {
                    try
                    {
                        // The complete list is written from the start of the file on every call,
                        // under _listLock, so two concurrent saves do not interleave on the
                        // stream.
                        _serializer.Serialize(fileStream, _list);
                    }
                    catch (Exception e)
                    {
                        generalized_exceptionhandler(e);
                    }
                    finally
                    {
                        fileStream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Rethrowing inside a try lets the catch clauses act as a filter. The listed types,
        /// including subclasses such as ArgumentNullException or FileNotFoundException, end here
        /// silently, while any other exception leaves this method.
        /// </summary>
        private void generalized_exceptionhandler(Exception e)
        {
            // let's rethrow in order to swallow the expected exception types
            try
            {
                throw e;
            }
            catch (InvalidCastException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (PathTooLongException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (IOException)
            {
            }
            catch (SerializationException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            catch (NotSupportedException)
            {
            }
        }


        #endregion
    }
}
