namespace newAdsManager
{
    public enum AdFeatureType
    {
        RewardedVideo,
        Image,
        Video,
        Banner
    }

    public enum AdFeatureStatus
    {
        Pending,
        Fetched,
        Loaded,
        Started,
        Clicked,
        Skipped,
        Finished,
        Closed,
        Failed
    }

    // Feature lists are sorted ascending, so High comes first.
    public enum AdPriority
    {
        High,
        Medium,
        Low
    }
}
