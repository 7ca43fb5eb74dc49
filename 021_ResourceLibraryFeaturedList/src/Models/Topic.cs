/*
 * Holds the featuredItems list found under the topic key of the featured response.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ResourceLibrary.FeaturedList.Models
{
    [DataContract]
    [Serializable]
    public class Topic
    {
        [DataMember]
        public IList<FeaturedItem> featuredItems { get; set; }
    }
}
