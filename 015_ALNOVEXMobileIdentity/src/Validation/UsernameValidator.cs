/*
 * Validates a username by asking a server rather than applying local rules. ValidateAsync first
 * optionally probes a connectivity URL; if that probe throws, it publishes NetworkErrorEvent
 * through the event aggregator and returns a "Network Error" failure without contacting the
 * server. Otherwise it wraps the input in UsernameValidationRequest and posts it through
 * IAPIRequestService. A response with HasError set becomes a "not valid" failure, and any
 * exception becomes a failure carrying its message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Events;
using ALNOVEX.MobileIdentity.Models;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using Prism.Events;

namespace ALNOVEX.MobileIdentity.Validation
{
    public class UsernameValidator : AbstractValidator<string>
    {
        const string alphanumericPattern = @"^[a-zA-Z0-9_]*$";
        const string _mediatype_applicationJson = "application/json";
        private string _usernameValidationUrl { get; }
        private string _connectivityCheckUrl { get; }
        private IEventAggregator _eventAggregator { get; }

        private IAPIRequestService _apiRequestService { get; }
        /// <summary>
        /// Each validator instance owns one HttpClient, used only for the connectivity probe; the
        /// validation POST goes through _apiRequestService.
        /// </summary>
        private HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// When connectivityCheckUrl is null the probe is skipped and the validator treats the
        /// device as connected.
        /// </summary>
        public UsernameValidator(
            IAPIRequestService apiRequestService,
            IEventAggregator eventAggregator, 
            string usernameValidationUrl, 
            string connectivityCheckUrl = null)
        {
            _usernameValidationUrl = usernameValidationUrl;
            _connectivityCheckUrl = connectivityCheckUrl;
            _eventAggregator = eventAggregator;
            _apiRequestService = apiRequestService;
        }


        public override async Task<ValidationResult> ValidateAsync(ValidationContext<string> context, System.Threading.CancellationToken cancellation = default)
        {
            //publish network error event on no connectivity

            var isConnected = true;
                if (_connectivityCheckUrl != null)
                {
                    try
                    {
                        // Only a thrown exception marks the device as disconnected: any HTTP
                        // response, including an error status, counts as connected because the
                        // response is never inspected.
                        var response = await _httpClient.GetAsync(_connectivityCheckUrl);
                    }
                    catch (Exception ex)
                    {
                        isConnected = false;
                        // Subscribers are told of the outage before the validator returns its own
                        // failure, so the network error reaches both the event listeners and the
                        // caller.
                        _eventAggregator.GetEvent<NetworkErrorEvent>()
                                .Publish(new NetworkErrorEventArgs());
                    }
                }

            
                if (isConnected)
                {
                    var body = new UsernameValidationRequest
                    {
                        Username = new Username { Value = context.InstanceToValidate }
                    };

                    var content = new StringContent(
                        JsonConvert.SerializeObject(body),
                        Encoding.UTF8,
                        _mediatype_applicationJson);

                    var httpRequestMessage = new HttpRequestMessage();
                    // UriKind.Absolute makes this throw for a relative or null URL, and because it
                    // sits outside the try below, the exception leaves ValidateAsync instead of
                    // becoming a failure.
                    httpRequestMessage.RequestUri = new Uri(_usernameValidationUrl, UriKind.Absolute);
                    httpRequestMessage.Method = HttpMethod.Post;
                    httpRequestMessage.Content = content;

                    try
                    {
                        // Only HasError is read from the response, so any server message is
                        // dropped and the failure text is always "not valid". A null response
                        // throws inside the try and is reported through the catch.
                        var response = await _apiRequestService.PostAsync<BaseResponse, UsernameValidationRequest>(
                                _usernameValidationUrl, 
                                body,
                                null,
                                null);

                        if (!response.HasError)
                        {
                            return new ValidationResult();
                        }
                        else
                        {
                            return new ValidationResult(new List<ValidationFailure>
                            {
                                new ValidationFailure("input", "not valid")
                            });
                        }


                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the post are written to the console and returned as a
                        // failure whose message is the exception text, so the caller sees a failed
                        // validation rather than an exception.
                        Console.WriteLine(ex.Message);
                        return new ValidationResult(new List<ValidationFailure>
                        {
                            new ValidationFailure("input", ex.Message)
                        });
                    }
                }
                else
                {
                    return new ValidationResult(new List<ValidationFailure>
                    {
                        new ValidationFailure("input", "Network Error")
                    });
                }

           
        }

        /// <summary>
        /// Request body for the POST, which nests the raw input in a Username object under its
        /// Value property.
        /// </summary>
        public class UsernameValidationRequest
        {
            public Username Username { get; set; }
        }

        public class Username
        {
            public string Value { get; set; }
        }

        public class UsernameResponse : BaseResponse
        {
        }
    }
}
