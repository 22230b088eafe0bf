/*
 * Holds named WCF endpoint descriptions and exposes them for enumeration. Each description is an
 * address, a name, a binding and optional endpoint behaviors. Each ServiceHostFactory shortcut
 * fills one of these with a single endpoint, and CreateNew walks it to add each endpoint to the
 * host.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Braranex.SDK.Net.WCF
{
    public class EndpointsCollection : IEnumerable<EndpointsCollection.EndPointSettings>
    {
        public class EndPointSettings
        {
            public Uri EndpointUri { get; set; }
            public string EndpointName { get; set; }
            public Binding EndpointBinding { get; set; }
            public IEndpointBehavior[] EndpointBehaviors { get; set; }

            /// <summary>
            /// EndpointBehaviors stays null here; CreateNew treats null as having no behaviors.
            /// </summary>
            public EndPointSettings(Uri uri, string name, Binding binding)
            {
                EndpointUri = uri;
                EndpointName = name;
                EndpointBinding = binding;
            }

            public EndPointSettings(Uri uri, string name, Binding binding, IEndpointBehavior[] endpointBehaviors)
            {
                EndpointUri = uri;
                EndpointName = name;
                EndpointBinding = binding;
                EndpointBehaviors = endpointBehaviors;
            }
        }

        #region data

        /// <summary>
        /// Keyed by endpoint name, so each name can appear only once. Dictionary.Add throws
        /// ArgumentException for a repeated name and ArgumentNullException for a null name.
        /// </summary>
        Dictionary<string, EndPointSettings> interalDictionary = new Dictionary<string, EndPointSettings>();

        #endregion

        public void AddEndpoint(Uri uri, string name, Binding binding)
        {
            // Stores null behaviors, the same as the three-argument constructor.
            interalDictionary.Add(name, new EndPointSettings(uri, name, binding, null));
        }

        public void AddEndpoint(Uri uri, string name, Binding binding, IEndpointBehavior[] endpointBehaviors)
        {
            interalDictionary.Add(name, new EndPointSettings(uri, name, binding, endpointBehaviors));
        }

        #region IEnumerable<EndPointSettings> Members

        /// <summary>
        /// Yields only the stored settings, not the names. Adding an endpoint while enumerating
        /// makes the enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<EndpointsCollection.EndPointSettings> GetEnumerator()
        {
            return interalDictionary.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return interalDictionary.Values.GetEnumerator();
        }

        #endregion
    }
}
