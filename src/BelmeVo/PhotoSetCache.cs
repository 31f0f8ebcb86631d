using System;
using System.Collections;

namespace BelmeVo
{
    /// <summary>
    /// The cached index of an account's photo sets: the set Ids in order, and the total the web
    /// service reported. Each set itself is cached under the user id followed by its Id.
    /// </summary>
    [Serializable()]
    public class PhotoSetCache
    {
        public ArrayList photoSetIDs = new ArrayList();
        public int total;
    }
}
