/*
 * DataContract shapes for the featured-list JSON: a FeaturedListResponse holds one Topic, whose
 * featuredItems are FeaturedItem records that ResourceCardModel reads with
 * DataContractJsonSerializer. The two authenticate classes carry token request and reply fields
 * for AuthService.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using ResourceLibrary.FeaturedList.Services;
using ServiceStack;

namespace ResourceLibrary.FeaturedList.Models
{
    /// <summary>
    /// The serializer matches member names exactly, so these lowercase property names must equal
    /// the JSON keys.
    /// </summary>
    [DataContract]
    public class FeaturedItem
    {
        [DataMember]
        public string title { get; set; }

        [DataMember]
        public string thumbnail { get; set; }

        [DataMember]
        public string id { get; set; }

        [DataMember]
        public string duration { get; set; }

        [DataMember]
        public string difficulty { get; set; }

        [DataMember]
        public bool isFavorite { get; set; }
    }

    [Serializable]
    [DataContract]
    public class FeaturedListResponse
    {
        [DataMember]
        public Topic topic { get; set; }
    }
    public class AuthenticateRequest {
        public string  userName { get; set; }
        public string password { get; set; }
    }
    /// <summary>
    /// Json.NET fills this in AuthService, with expires_in kept as text.
    /// </summary>
    public class AuthenticateResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public string expires_in { get; set; }
    }
}
