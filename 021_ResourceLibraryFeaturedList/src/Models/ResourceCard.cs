/*
 * Builds the list of resource cards shown for featured content. The constructor stores its
 * services and at once calls the loader. The loader exchanges the account's access token for a
 * service bearer token, then fetches the featured endpoint with that token. It parses the reply
 * into FeaturedListResponse and maps each FeaturedItem to a ResourceCard. Any failure is only
 * logged, so cardList may end up empty or partly filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.Serialization.Json;

using ResourceLibrary.FeaturedList.Models;
using ServiceStack;

using Prism.Navigation;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;
using ResourceLibrary.FeaturedList.Services;

namespace ResourceLibrary.FeaturedList.Models
{
    /// <summary>
    /// A view-facing copy of one featured item; the loader fills imageSource from the item's
    /// thumbnail and leaves thumbnail unset.
    /// </summary>
    public class ResourceCard
    {
        public ResourceCard()
        {
        }

        public string id { get; set; }

        public string name { get; set; }

        public string duration { get; set; }

        public string difficulty { get; set; }

        public string thumbnail { get; set; }

        public string imageSource { get; set; }

        public bool isFavorite { get; set; }
    }

    public class ResourceCardModel
    {
        public IList<ResourceCard> cardList { get;  set; }
        private readonly IAccountContext _accountContext;
        /// <summary>
        /// Static and reassigned by every constructor call, so all instances share the navigation
        /// service passed to the most recent one.
        /// </summary>
        public static INavigationService _navigationService; 
        private readonly IApplicationStore _applicationStore;

        public ResourceCardModel(IAccountContext accountContext, INavigationService navigationService, IApplicationStore applicationStore)
        {
            _accountContext = accountContext;
            _navigationService = navigationService;
            _applicationStore = applicationStore;
            cardList = new List<ResourceCard>();
            // Runs synchronously inside the constructor, so construction returns only after the
            // network calls finish or fail.
            GenerateCardListAsync();
        }

        private string UserName { get; set; }
        private string Password { get; set; }

        private void GenerateCardListAsync()
        {
            try
            {
                // Throws if the store has no RL_BASE_URL entry; the catch below then leaves
                // cardList empty.
                var _SERVICE_BASE_URL = _applicationStore.Properties["RL_BASE_URL"].ToString();
                var _serviceEndpoint = "/featured";
                // Trimming first avoids a double slash: a base of "X/" or "X" both give
                // "X/featured".
                var _servicePath = _SERVICE_BASE_URL.TrimEnd('/') + _serviceEndpoint;
                var client = new JsonServiceClient(_SERVICE_BASE_URL)
                {
                    BearerToken = _accountContext.AccessToken
                };

                // Trades the account access token for a service-issued bearer token through the
                // bearer-token auth provider.
                var authIDResponse = client.Post(new Authenticate
                {
                    provider = "BearerTokenAuthProvider",
                    oauth_token = _accountContext.AccessToken
                });

                var response = new JsonServiceClient(_servicePath)
                {
                    BearerToken = authIDResponse?.BearerToken
                }.Get<HttpWebResponse>(_servicePath);
                var responseText = new StreamReader(response.GetResponseStream()).ReadToEnd();
                // The text is re-encoded as UTF-16 bytes so the serializer can read it from a
                // stream.
                var memStream = new MemoryStream(Encoding.Unicode.GetBytes(responseText));
                var serializer = new DataContractJsonSerializer(typeof(FeaturedListResponse));
                var jsonResponse = (FeaturedListResponse)serializer.ReadObject(memStream);
                // A reply without topic or featuredItems throws here, and the catch keeps whatever
                // cards were already added.
                for (int i = 0; i < jsonResponse.topic.featuredItems.Count; i++)
                {
                    var obj = jsonResponse.topic.featuredItems[i];
                    var fav = obj.isFavorite;
                    var justNewRC = new ResourceCard()
                    {
                        id = obj.id,
                        name = obj.title,
                        duration = obj.duration,
                        difficulty = obj.difficulty,
                        imageSource = obj.thumbnail,
                        isFavorite = fav
                    };
                    cardList.Add(justNewRC);
                }
            }
            catch (Exception ex)
            {
                // Swallows every exception after logging its message, so callers get no signal
                // that loading failed.
                Console.WriteLine("Error message in GenerateCardListAsync Method: {0}", ex.Message.ToString());
            }
        }


        /// <summary>
        /// Returns the identity token
        /// </summary>
        private string GetIdentityToken(string usr, string pwd)
        {
            // Blocks the caller on .Result until the token request completes.
            return AuthService.GetUserTokenAsync(usr, pwd).Result.access_token; 
        }

    }
}
