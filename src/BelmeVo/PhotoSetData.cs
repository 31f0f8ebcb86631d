/*
 * Holds one photo set: its scalar details plus parallel ArrayLists of photo IDs, titles, URLs,
 * icon URLs and descriptions, where the same index refers to the same photo. insertPhotoUrl and
 * insertPhotoDescription place a value at a photo's index and pad with nulls, so the lists can be
 * filled in any order. ContainsUrl and ContainsDescription find a photo's index by ID in photoIDs
 * and check the matching slot.
 */
using System;
using System.Collections;
using System.Linq;
using Brirorex.Mobile.Framework;
using Android.Graphics;
namespace BelmeVo
{
    [Serializable()]
    public class PhotoSetData
    {
        public string stat { get; set; }
        public string Id { get; set; }
        public string primary { get; set; }
        public string secret  { get; set; }
        public string title  { get; set; }
        public string description { get; set; }
        public string primaryLargeUrl { get; set; }
        public string primaryUrl { get; set; }
        public ArrayList photoIDs { get; set; }
        public ArrayList photoTitles { get; set; }
        public ArrayList photoUrls { get; set; }
        public ArrayList photoIconUrls { get; set; }
        public ArrayList photoDescriptions { get; set; }
        public int totalNumberOfPhotos { get; set; }
        public ArrayList ShareUrl { get; set; }
        public bool LoadMore;

        /// <summary>
        /// Returns a new object built from source, not from this. Only the scalar fields are
        /// copied, so the lists, primaryLargeUrl, ShareUrl and LoadMore on the copy stay null or
        /// false.
        /// </summary>
        public PhotoSetData Copy(PhotoSetData source)
        {
            PhotoSetData newCopy = new PhotoSetData();
            newCopy.stat = source.stat;
            newCopy.Id = source.Id;
            newCopy.primary = source.primary;
            newCopy.secret = source.secret;
            newCopy.title = source.title;
            newCopy.description = source.description;
            newCopy.primaryUrl = source.primaryUrl;            
            newCopy.totalNumberOfPhotos = source.totalNumberOfPhotos;
            return newCopy;
        }
        /// <summary>
        /// Sets the URL at position and returns the same record it was given. A null photoUrls is
        /// created with photoIDs.Count as its capacity only, so it starts with zero entries, and
        /// photoIDs must not be null in that case.
        /// </summary>
        public PhotoSetData insertPhotoUrl(int position, PhotoSetData record, string url)
        {
            // if list is empty then create new
            if (record.photoUrls == null)
            {
                Logger.WriteLineDebugging("Creating new arraylist");
                record.photoUrls = new ArrayList(record.photoIDs.Count);
            }
            // An empty list has no entry at 0 to replace, so the URL is added by the last branch.
            if (position == 0 && record.photoUrls.Count > 0)
            {
                Logger.WriteLineDebugging("Inserting image at position 0");
                record.photoUrls.RemoveAt(0);
                record.photoUrls.Insert(0, url);

            }
            else if (position < record.photoUrls.Count)
            {
                Logger.WriteLineDebugging("Inserting image at position " + position + " of count " + record.photoUrls.Count);
                record.photoUrls.RemoveAt(position);
                record.photoUrls.Insert(position, url);

            }
            else if (position >= record.photoUrls.Count)
            {
                // Beyond the end, null placeholders fill the gap. With two entries and position 5,
                // nulls go to indexes 2, 3 and 4 and the URL lands at 5, giving six entries.
                for (int i = record.photoUrls.Count; i < position; i++)
                {
                    record.photoUrls.Add(null);
                }
                record.photoUrls.Add(url);

            }

            return record;
        }
        /// <summary>
        /// Works the same way as insertPhotoUrl, but on photoDescriptions, with the same null
        /// padding and the same need for photoIDs when the list is created.
        /// </summary>
        public PhotoSetData insertPhotoDescription(int position, PhotoSetData record, string description)
        {
            // if list is empty then create new
            if (record.photoDescriptions == null)
            {
                Logger.WriteLineDebugging("Creating new arraylist");
                record.photoDescriptions = new ArrayList(record.photoIDs.Count);
            }

            // As for URLs, an empty list gets the description from the last branch.
            if (position == 0 && record.photoDescriptions.Count > 0)
            {
                Logger.WriteLineDebugging("Inserting description at position 0");
                record.photoDescriptions.RemoveAt(0);
                record.photoDescriptions.Insert(0, description);
            }
            else if (position < record.photoDescriptions.Count)
            {
                Logger.WriteLineDebugging("Inserting description at position " + position + " of count " + record.photoDescriptions.Count);
                record.photoDescriptions.RemoveAt(position);
                record.photoDescriptions.Insert(position, description);

            }
            else if (position >= record.photoDescriptions.Count)
            {
                for (int i = record.photoDescriptions.Count; i < position; i++)
                {
                    record.photoDescriptions.Add(null);
                }
                record.photoDescriptions.Add(description);

            }
            return record;

        }
        /// <summary>
        /// Looks up the photo's index in photoIDs and treats a null or empty string in photoUrls at
        /// that index as absent, which covers the null placeholders left by insertPhotoUrl. An ID
        /// not in photoIDs, or an index past the end of photoUrls, gives false. photoUrls must not
        /// be null.
        /// </summary>
        public bool ContainsUrl(string photoID)
        {
            int index = photoIDs.IndexOf(photoID);

            if(index >= 0 && index < photoUrls.Count )
            {
                Logger.WriteLineDebugging("Index of image = " +index + " UrlCount = "+ photoUrls.Count);
                if(photoUrls[index] != null && (string)photoUrls[index] != "")
                {
                    Logger.WriteLineDebugging("Image found");
                    return true;
}
            }
            return false;            
        }
        /// <summary>
        /// Same check as ContainsUrl, against photoDescriptions, which likewise must not be null.
        /// </summary>
        public bool ContainsDescription(string photoID)
        {
            int index = photoIDs.IndexOf(photoID);
            if (index >= 0 && index < photoDescriptions.Count)
            {
                if (photoDescriptions[index] != null && (string)photoDescriptions[index] != "")
                {
                    return true;
                }
            }
            return false;            
        }
        
        
    }
}
