/*
 * Plain data shapes for product, review and rating-statistic results. The two list wrappers share
 * one paging shape: Limit, Offset, TotalResults, a Results list and a HasErrors flag. None of the
 * classes does any work. The empty constructors only keep a public parameterless constructor, and
 * Results stays null until a caller or deserializer assigns it.
 */
using System;
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.External.BazaarVoice
{
    public class BVProducts
    {
        public int Limit { get; set; }
        public int Offset { get; set; }
        public int TotalResults { get; set; }
        public List<BVProduct> Results { get; set; }
        public bool HasErrors { get; set; }

        public BVProducts()
        {
            
        }
    }

    public class BVReviewStatistic
    {
        public decimal AverageOverallRating { get; set; }
        /// <summary>
        /// The review count is held as a decimal, not an int, like the decimal average beside it.
        /// </summary>
        public decimal TotalReviewCount { get; set; }

        public BVReviewStatistic()
        {
            
        }
    }

    public class BVReviews
    {
        public int Limit { get; set; }
        public int Offset { get; set; }
        public int TotalResults { get; set; }
        public List<BVReview> Results { get; set; }
        public bool HasErrors { get; set; }

        public BVReviews()
        {
            
        }
    }

    public class BVReview
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public int Rating { get; set; }
        public string ModerationStatus { get; set; }
        public DateTime SubmissionTime { get; set; }
        public string ReviewText { get; set; }
        public string Title { get; set; }

        public BVReview()
        {
            
        }
    }

}
