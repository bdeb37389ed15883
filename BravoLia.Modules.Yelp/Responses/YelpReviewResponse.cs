using System.Collections.Generic;

namespace BravoLia.Modules.Yelp.Responses
{
    public class Filters
    {
        public string LanguageCode { get; set; }
        public string Query { get; set; }
        public string SortType { get; set; }
    }

    public class ReviewLanguage
    {
        public string Code { get; set; }
        public int Count { get; set; }
    }

    public class Pagination
    {
        public int ResultsPerPage { get; set; }
        public int StartResult { get; set; }
        public int TotalResults { get; set; }
    }

    public class Business
    {
        public string Id { get; set; }
        public string Alias { get; set; }
        public string Name { get; set; }
        public string PhotoSrc { get; set; }
    }

    public class User
    {
        public string MarkupDisplayName { get; set; }
        public string DisplayLocation { get; set; }
        public string AltText { get; set; }
    }

    public class Comment
    {
        public string Text { get; set; }
        public string Language { get; set; }
    }

    public class Counts
    {
        public int Useful { get; set; }
        public int Funny { get; set; }
        public int Cool { get; set; }
    }

    public class UserFeedback
    {
        public bool Useful { get; set; }
        public bool Funny { get; set; }
        public bool Cool { get; set; }
    }

    public class Feedback
    {
        public Counts Counts { get; set; }
        public UserFeedback UserFeedback { get; set; }
        public object VoterText { get; set; }
    }

    public class Owner
    {
        public string Id { get; set; }
        public string AvatarSrc { get; set; }
        public string AvatarSrcSet { get; set; }
        public string DisplayName { get; set; }
        public string Role { get; set; }
    }

    public class BusinessOwnerReply
    {
        public string Id { get; set; }
        public string Comment { get; set; }
        public Owner Owner { get; set; }
        public string LocalizedDate { get; set; }
    }

    public class PreviousReview
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public Business Business { get; set; }
        public User User { get; set; }
        public Comment Comment { get; set; }
        public string LocalizedDate { get; set; }
        public object LocalizedDateVisited { get; set; }
        public int Rating { get; set; }
        public List<object> Photos { get; set; }
        public List<object> LightboxMediaItems { get; set; }
        public string PhotosUrl { get; set; }
        public int TotalPhotos { get; set; }
        public Feedback Feedback { get; set; }
        public bool IsUpdated { get; set; }
        public List<BusinessOwnerReply> BusinessOwnerReplies { get; set; }
        public object AppreciatedBy { get; set; }
        public object PreviousReviews { get; set; }
        public object Tags { get; set; }
    }

    public class Review
    {
        public User User { get; set; }
        public Comment Comment { get; set; }
        public string LocalizedDate { get; set; }
        public object LocalizedDateVisited { get; set; }
        public int Rating { get; set; }
    }

    public class YelpReviewResponse
    {
        public Pagination Pagination { get; set; }
        public List<Review> Reviews { get; set; }
    }
}
