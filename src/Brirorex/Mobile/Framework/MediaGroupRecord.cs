/*
 * Serializable record types for parsed feed data. A media group holds a title, a description,
 * video contents and thumbnails. A cache entry holds a creation time and a life span, and there
 * are plain Atom link, author and content records. The media group picks a preferred content item
 * and thumbnail from its lists. It compares itself with another group field by field, passing to
 * the IsEqual methods of the content, text and thumbnail types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace Brirorex.Mobile.Framework
{
    [Serializable]
    public class MediaGroupRecord
    {
        public MediaGroupRecord()
        {
        }
        
        /// <summary>
        /// Copies references only: Contents and Thumbnails become the same list objects as in the
        /// source, so changing a list through one record changes it for both.
        /// </summary>
        public MediaGroupRecord(MediaGroupRecord copy)
        {
            Id = copy.Id;
            Title = copy.Title;
            Description = copy.Description;
            YoutubeVideoId = copy.YoutubeVideoId;
            Contents = copy.Contents;
            Thumbnails = copy.Thumbnails;
        }
        
        public string Id {get; set;}
        public MediaText Title { get; set; }
        public MediaText Description { get; set; }
        public string YoutubeVideoId {get; set;}
        /// <summary>
        /// Both lists start empty, so a record made by the parameterless constructor can be
        /// iterated at once.
        /// </summary>
        private List<MediaGroupContent> _contentObjects = new List<MediaGroupContent>(); 
        public List<MediaGroupContent> Contents 
        {
            get { return _contentObjects; }
            set { _contentObjects = value; }
        }
        public string Player {get; set;}
        private List<MediaGroupThumbnail> _thumbnails = new List<MediaGroupThumbnail>();
        public List<MediaGroupThumbnail> Thumbnails 
        {
            get { return _thumbnails; }
            set { _thumbnails = value; }
        }
        
        /// <summary>
        /// Returns the first thumbnail whose Url contains "default.jpg". Otherwise the loop has
        /// overwritten thumbnailFirst on each pass, so it returns the last thumbnail, or null for
        /// an empty list. For example, Urls a.jpg, b.jpg give b.jpg, and a.jpg, default.jpg, c.jpg
        /// give default.jpg.
        /// </summary>
        public MediaGroupThumbnail GetDefaultThumbnail()
        {
            MediaGroupThumbnail thumbnailFirst = null;

            foreach (MediaGroupThumbnail thumbnail in _thumbnails)
            {
                thumbnailFirst = thumbnail;

                if (thumbnail.Url.Contains("default.jpg"))
                {
                    return thumbnail;
                }
            }

            return thumbnailFirst;
        }

        /// <summary>
        /// Returns the Url of the content chosen by GetDefaultMediaContent, or an empty string when
        /// the list is empty.
        /// </summary>
        public string GetVideoUrl()
        {
            MediaGroupContent defaultMediaContent = this.GetDefaultMediaContent();

            if (defaultMediaContent != null)
            {
                return defaultMediaContent.Url;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same rule as GetDefaultThumbnail: the first item whose Type is exactly "video/3gpp",
        /// else the last item, else null.
        /// </summary>
        public MediaGroupContent GetDefaultMediaContent()
        {
            MediaGroupContent contentFirst = null;

            foreach (MediaGroupContent content in _contentObjects)
            {
                contentFirst = content;

                if (content.Type == "video/3gpp")
                { 
                    return content;
                }
            }

            return contentFirst;
        }

        /// <summary>
        /// Compares in this order: Id, YoutubeVideoId, Title, Description, the Contents list and
        /// the Thumbnails list, stopping at the first difference. A null Title or Description on
        /// this record skips that check. A null one on the other record fails through
        /// MediaText.IsEqual.
        /// </summary>
        public bool IsEqual (MediaGroupRecord record_In)
        {
            if (Id != record_In.Id)
            {
                return false;
            }

            if (YoutubeVideoId != record_In.YoutubeVideoId)
            {
                return false;
            }

            if (Title != null && ! Title.IsEqual( record_In.Title))
            {
                return false;
            }

            if (Description != null && ! Description.IsEqual( record_In.Description))
            {
                return false;
            }

            if (this.Contents == null && record_In.Contents != null)
            {
                return false;
            }
            
            if (this.Contents != null && record_In.Contents == null)
            {
                return false;
            }

            if (Contents.Count != record_In.Contents.Count)
            {
                return false;
            }
            
            // Lists are compared position by position, so the same items in a different order
            // count as unequal.
            for (int index = 0; index < Contents.Count; index ++)
            {
                if (! Contents[index].IsEqual(record_In.Contents[index]))
                {
                    return false;
                }
            }
            
            if (this.Thumbnails == null && record_In.Thumbnails != null)
            {
                return false;
            }
            
            if (this.Thumbnails != null && record_In.Thumbnails == null)
            {
                return false;
            }

            if (Thumbnails.Count != record_In.Thumbnails.Count)
            {
                return false;
            }
            
            for (int index = 0; index < Thumbnails.Count; index ++)
            {
                if (! Thumbnails[index].IsEqual(record_In.Thumbnails[index]))
                {
                    return false;
                }
            }

            return true;
        }
    }

    [Serializable]
    public class MediaGroupContent
    {
        public MediaGroupContent()
        {
        }

        public string Url { get; set; }
        public string Type { get; set; }
        public string Medium { get; set; }
        public string IsDefault { get; set; }
        public string Expression { get; set; }
        public int Durration { get; set; }

        /// <summary>
        /// True only when all six fields match; string fields use ordinal value equality, so a
        /// difference in case counts.
        /// </summary>
        public bool IsEqual(MediaGroupContent record_In)
        {
            if (Url != record_In.Url)
            { 
                return false;
            }

            if (Type != record_In.Type)
            { 
                return false;
            }

            if (Medium != record_In.Medium)
            { 
                return false;
            }
            
            if (IsDefault != record_In.IsDefault)
            { 
                return false;
            }

            if (Expression != record_In.Expression)
            {
                return false;
            }

            if (Durration != record_In.Durration)
            { 
                return false;
            }
            
            return true;
        }
    }
    
    [Serializable]
    public class MediaText
    {
        public MediaText()
        {
        }

        public string Text { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Returns false for a null argument, so a record that has a Title never equals one whose
        /// Title is null.
        /// </summary>
        public bool IsEqual(MediaText record_In)
        {
            if (record_In == null)
            { 
                return false;
            }

            if (Text != record_In.Text)
            { 
                return false;
            }

            if (Type != record_In.Type)
            { 
                return false;
            }

            return true;
        }
    }

    [Serializable]
    public class MediaGroupThumbnail
    {
        public MediaGroupThumbnail()
        {
        }

        public string Url { get; set; }
        public int    Height { get; set; }
        public int    Width { get; set; }
        public string Time { get; set; }

        /// <summary>
        /// Compares Url, Height, Width and Time, and all four must match.
        /// </summary>
        public bool IsEqual(MediaGroupThumbnail record_In)
        {
            if (Url != record_In.Url)
            { 
                return false;
            }

            if (Height != record_In.Height)
            {
                return false;
            }
            
            if (Width != record_In.Width)
            { 
                return false;
            }
            
            if (Time != record_In.Time)
            { 
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Cache entry with a key, a value, a creation time and either a life span or a never-expire
    /// flag. The parameterless constructor stamps the current time and leaves Life at zero and
    /// NeverExpire false.
    /// </summary>
    [Serializable]
    public class CacheRecord
    {
        bool             m_neverExpire;

        public CacheRecord()
        {
            Created = DateTime.Now;
        }
        
        public CacheRecord(string keyIn, object valueIn, TimeSpan lifeIn)
        {
            Key = keyIn;
            Value = valueIn;
            Created = DateTime.Now;
            Life = lifeIn;
        }

        /// <summary>
        /// Without a life span the entry is marked never to expire.
        /// </summary>
        public CacheRecord(string keyIn, object valueIn)
        {
            Key = keyIn;
            Value = valueIn;
            Created = DateTime.Now;
            NeverExpire = true;
        }
        
        public CacheRecord(string keyIn, object valueIn, DateTime createdTimeIn, TimeSpan lifeIn)
        {
            Key = keyIn;
            Value = valueIn;
            Created = createdTimeIn;
            Life = lifeIn;
        }
        
        public CacheRecord(string keyIn, object valueIn, DateTime createdTimeIn, TimeSpan lifeIn, bool neverExpireIn)
        {
            Key = keyIn;
            Value = valueIn;
            Created = createdTimeIn;
            NeverExpire = neverExpireIn;
            Life = lifeIn;
        }
        
        public string       Key     { get; set; }
        public object       Value   { get; set; }
        public DateTime     Created { get; set; }
        public TimeSpan     Life    { get; set; }
        public bool         NeverExpire 
        { 
            get
            {
                return m_neverExpire;
            }
            set
            {
                m_neverExpire = value;
            }
        }

        /// <summary>
        /// Gets the expiration time.
        /// </summary>
        /// <value>
        /// The expiration time.
        /// </value>
        public DateTime ExpirationTime
        {
            get
            {
                // An entry created at 09:00 with a 30-minute life gives 09:30; with Life at zero
                // the result equals Created.
                return Created + Life;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CacheRecord"/> is expired.
        /// </summary>
        /// <value>
        /// <c>true</c> if is expired; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpired_Old
        {
            get
            {
                if (NeverExpire)
                {
                    return false;
                }
                
                // An entry counts as expired at the exact expiration instant, since the comparison
                // includes equality.
                return ExpirationTime <= DateTime.Now;
            }
        }

        /// <summary>
        /// Ignores Life and ExpirationTime and measures age against the shared
        /// Settings.PersistentCacheDataLifeSpan. With the 60-minute default, an entry is expired
        /// once more than 60 minutes have passed since Created; at exactly 60 minutes it is not yet
        /// expired.
        /// </summary>
        public bool IsExpired
        {
            get 
            {
                if (NeverExpire)
                {
                    return false;
                }
                
                TimeSpan ts = DateTime.Now - Created;
                
                return ts > Settings.PersistentCacheDataLifeSpan;
            }
        }
    }


    /// <summary>
    /// Atom link with href, rel and type; TwitterListPage looks among an item's links for one with
    /// Rel "image".
    /// </summary>
    [Serializable]
    public class AtomLinkRecord
    {
        public AtomLinkRecord()
        {
        }
        
        public string Href{ get; set;}
        public string Rel{ get; set;}
        public string Type{ get; set;}
    }
    
    [Serializable]
    public class AtomAuthorRecord
    {
        public AtomAuthorRecord()
        {
        }
        
        public string Name{ get; set;}
        public string Uri{ get; set;}
    }

    [Serializable]
    public class AtomContentRecord
    {
        public AtomContentRecord()
        {
        }
        
        public string Type { get;set;}
        public string Text { get;set;}
    }
}
