/*
 * Base class for stored documents. Each new instance gets a fresh GUID string id and the current
 * UTC time, and each derived type gets a collection name from its own type name.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class BaseDocumentModel
    {
        public string id { get; set; }
        public DateTime _createdDate { get; set; }


        public BaseDocumentModel()
        {
            id = Guid.NewGuid().ToString();
            _createdDate = DateTime.UtcNow;
        }

        /// <summary>
        /// For example, GetCollectionName&lt;ContestRequestMap&gt;() returns
        /// "ContestRequestMap_Collection".
        /// </summary>
        public static string GetCollectionName<T>() where T : BaseDocumentModel
        {
            return typeof(T).Name + "_Collection";
        }
    }
}
