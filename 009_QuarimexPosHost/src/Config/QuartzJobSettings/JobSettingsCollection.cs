/*
 * Typed configuration collection that builds a new T for each element read from config and keys it
 * by the element's Id. Its enumerator and indexer return T directly, so callers avoid casting from
 * ConfigurationElement.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

namespace Quarimex.Pos.Host.Config.QuartzJobSettings
{
    public class JobSettingsCollection<T> : ConfigurationElementCollection, IEnumerable<T> where T : AbstractCollectionElement, new()
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new T();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AbstractCollectionElement)element).Id;
        }

        public new IEnumerator<T> GetEnumerator()
        {
            // Walks keys, then looks each one up, so iteration yields elements by key rather than
            // by raw position.
            foreach (var key in BaseGetAllKeys())
                yield return (T)BaseGet(key);
        }

        public new T this[int index]
        {
            // Looks up by position, unlike the enumerator, which looks up by key.
            get { return (T)BaseGet(index); }
        }
    }
}
