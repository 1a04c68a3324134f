/*
 * Holds an ordered list of process templates (ApplicationProperty) and converts the whole list to
 * and from an XML string with XmlSerializer. Items are kept in an untyped ArrayList, and the typed
 * Add and Insert methods are what keep every element an ApplicationProperty. ToString and
 * FromString form a round trip: XML written by ToString can be rebuilt by FromString. Both swallow
 * serializer exceptions and return an empty string or null instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.RSPP.Machining.InstTemplates
{
    public class ApplicationPropertyCollection : ICollection
    {
        /// <summary>
        /// The list is private, so only the typed Add and Insert fill it, and that is what lets the
        /// indexer and ToArray treat every element as an ApplicationProperty.
        /// </summary>
        ArrayList _applicationProperities = new ArrayList();

        public ApplicationPropertyCollection()
        {
        }

        public ApplicationProperty this[int index]
        {
            get
            {
                return (ApplicationProperty)_applicationProperities[index];
            }
        }

        public void CopyTo(Array a, int index)
        {
            _applicationProperities.CopyTo(a, index);
        }

        public int Count
        {
            get { return _applicationProperities.Count; }
        }

        public object SyncRoot
        {
            // The collection locks on itself, and IsSynchronized reports false, so code sharing it
            // across threads has to lock SyncRoot around each use.
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return _applicationProperities.GetEnumerator();
        }

        /// <summary>
        /// XmlSerializer uses this typed Add and the int indexer to rebuild an ICollection when
        /// deserializing, so both must keep these signatures.
        /// </summary>
        public void Add(ApplicationProperty newObject)
        {
            _applicationProperities.Add(newObject);
        }

        public void Clear()
        {
            _applicationProperities.Clear();
        }

        public int IndexOf(ApplicationProperty appProperty)
        {
            return _applicationProperities.IndexOf(appProperty);
        }

        public void Insert(int index, ApplicationProperty appProperty)
        {
            _applicationProperities.Insert(index, appProperty);
        }

        public void Remove(ApplicationProperty appProperty)
        {
            // Only the first equal element is removed, and nothing happens when the template is
            // not in the list.
            _applicationProperities.Remove(appProperty);
        }

        public void RemoveAt(int index)
        {
            _applicationProperities.RemoveAt(index);
        }

        public ApplicationProperty[] ToArray()
        {
            ApplicationProperty[] properties = new ApplicationProperty[_applicationProperities.Count];
            _applicationProperities.CopyTo(properties);

            return properties;
        }

        /// <summary>
        /// A linear search that returns the first template whose Name matches exactly, with case
        /// counted. It returns null when nothing matches or the list is empty.
        /// </summary>
        public ApplicationProperty GetMachiningProcessPropertiesCollectionByName(string name)
        {
            foreach (ApplicationProperty applicationProperty in _applicationProperities)
            {
                if (applicationProperty.Name == name)
                {
                    return applicationProperty;
                }
            }

            return null;
        }

        /// <summary>
        /// Load MachiningProcessesCollection from given string
        /// </summary>
        /// <param name="str">The string for MachiningProcessesCollection</param>
        /// <returns>The MachiningProcessesCollection</returns>
        public static ApplicationPropertyCollection FromString(string str)
        {
            try
            {
                // Any failure, such as empty or malformed XML, is caught and turned into null, so
                // callers must check the result.
                StringReader sr = new StringReader(str);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ApplicationPropertyCollection));
                return xmlSerializer.Deserialize(sr) as ApplicationPropertyCollection;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Turn the MachiningProcessesCollection object itself into a string
        /// </summary>
        /// <returns>The string</returns>
        public override string ToString()
        {
            try
            {
                // The whole collection is written, one element per template. On an exception the
                // result is an empty string, which FromString in turn maps to null.
                StringWriter sw = new StringWriter();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ApplicationPropertyCollection));
                xmlSerializer.Serialize(sw, this);
                return sw.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
