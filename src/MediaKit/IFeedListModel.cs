/*
 * Lookup contract over feed definitions: list groups or feeds, filter by group, or find by title.
 */
using System.Collections.Generic;

namespace MediaKit
{
    public interface IFeedListModel
    {
        List<string> GetGroups();
        List<FeedDefinition> GetFeeds();
        List<FeedDefinition> GetFeedsInGroup(string group);
        FeedDefinition FindCommentsFeed(string parentFeedTitle);
        FeedDefinition FindFeedByTitle(string title);
    }
}
