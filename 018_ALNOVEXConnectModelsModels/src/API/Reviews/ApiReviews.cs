/*
 * A review list returned by the API, where each review carries only a reduced set of review
 * fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALNOVEX.Connect.Models.Models.API.Reviews
{
    [Serializable]
    public class ApiReviews
    {
        /// <summary>
        /// JsonIgnore on Offset and Limit keeps the paging values out of JSON, so only Reviews is
        /// written or read.
        /// </summary>
        [JsonIgnore]
        public int Offset { get; set; }

        [JsonIgnore]
        public int Limit { get; set; }
        public List<ApiReview> Reviews { get; set; }
    }

    [Serializable]
    public class ApiReview
    {
        public string Id { get; set; }
        public int Rating { get; set; }
        public DateTime SubmissionTime { get; set; }
        public string ReviewText { get; set; }
        public string Title { get; set; }
    }
}
