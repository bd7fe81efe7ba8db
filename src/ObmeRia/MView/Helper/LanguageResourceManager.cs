using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using Fendavel.MSystemHlp;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// Loads the language dictionaries of a module from its localisation assembly (e.g.
    /// "WizConnectionLoc.dll": one ResourceDictionary "&lt;PageName&gt;.xaml" per page of the
    /// container) and hands them to the pages. A missing assembly or page dictionary leaves that
    /// page without language texts: GetRDEntry then returns null and the page keeps the texts of
    /// its own xaml.
    /// </summary>
    public class LanguageResourceManager<TContainer> : ILanguageResourceManager
        where TContainer : BaseLanguageResourceContainer, new()
    {
        private TContainer _container = new TContainer();
        private readonly List<ResourceDictionary> _replaced = new List<ResourceDictionary>();

        /// <summary>
        /// Reads the dictionaries of culture from the assembly locAssemblyName, looked for in the
        /// culture's folder (de-DE, then de) below the program folder, then in the program folder.
        /// Returns the number of page dictionaries read.
        /// </summary>
        public int ReadLanguageDicts(CultureInfo culture, string locAssemblyName)
        {
            TContainer container = new TContainer();
            int read = 0;
            Assembly asm = LoadLocAssembly(culture, locAssemblyName);
            if (asm != null)
            {
                string asmName = asm.GetName().Name;
                foreach (string name in container.GetDictionaryNames())
                {
                    ResourceDictionary rd = LoadDictionary(asmName, name);
                    if (rd != null && container.SetDictionary(name, rd))
                        ++read;
                }
            }
            else
            {
                OutputHelper.WriteLine("LanguageResourceManager: no language assembly " + locAssemblyName + " for " + (culture != null ? culture.Name : "<null>"));
            }

            foreach (string name in _container.GetDictionaryNames())
            {
                ResourceDictionary old = _container.GetDictionary(name);
                if (old != null)
                    _replaced.Add(old);
            }
            _container = container;
            return read;
        }

        private static Assembly LoadLocAssembly(CultureInfo culture, string locAssemblyName)
        {
            if (string.IsNullOrEmpty(locAssemblyName))
                return null;
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string file = locAssemblyName + ".dll";
            List<string> candidates = new List<string>();
            if (culture != null && culture.Name.Length > 0)
            {
                candidates.Add(Path.Combine(Path.Combine(baseDir, culture.Name), file));
                candidates.Add(Path.Combine(Path.Combine(baseDir, culture.TwoLetterISOLanguageName), file));
            }
            candidates.Add(Path.Combine(baseDir, file));
            foreach (string path in candidates)
            {
                if (!File.Exists(path))
                    continue;
                try
                {
                    return Assembly.LoadFrom(path);
                }
                catch (Exception ex)
                {
                    OutputHelper.WriteLine("LanguageResourceManager: cannot load " + path + ": " + ex.Message);
                }
            }
            return null;
        }

        private static ResourceDictionary LoadDictionary(string asmName, string name)
        {
            try
            {
                return Application.LoadComponent(new Uri("/" + asmName + ";component/" + name + ".xaml", UriKind.Relative)) as ResourceDictionary;
            }
            catch (IOException)
            {
                return null;    // the assembly holds no dictionary for this page
            }
        }

        /// <summary>
        /// The entry key of the dictionary of the page pageID (without a page id: of the first
        /// dictionary that holds the key); null when the page, its dictionary or the key is missing.
        /// </summary>
        public object GetRDEntry(int? pageID, string key)
        {
            if (key == null)
                return null;
            if (pageID != null)
            {
                ResourceDictionary rd = _container.GetDictionary(_container.GetDictionaryName(pageID.Value));
                return rd != null && rd.Contains(key) ? rd[key] : null;
            }
            foreach (string name in _container.GetDictionaryNames())
            {
                ResourceDictionary rd = _container.GetDictionary(name);
                if (rd != null && rd.Contains(key))
                    return rd[key];
            }
            return null;
        }

        /// <summary>
        /// Puts the current language dictionaries into a page's merged dictionaries and takes out
        /// those of an earlier language.
        /// </summary>
        public void ChangeResourceDict(Collection<ResourceDictionary> mergedDictionaries)
        {
            if (mergedDictionaries == null)
                return;
            foreach (ResourceDictionary old in _replaced)
                mergedDictionaries.Remove(old);
            foreach (string name in _container.GetDictionaryNames())
            {
                ResourceDictionary rd = _container.GetDictionary(name);
                if (rd != null && !mergedDictionaries.Contains(rd))
                    mergedDictionaries.Add(rd);
            }
        }
    }
}
