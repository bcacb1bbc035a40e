/*
 * Event argument types carrying the album id and, for collections, also the collection id.
 */
namespace JaltaBex.Shared.Bl
{
    using System;

    public class AlbumCollectedEventArgs : EventArgs
    {
        public string AlbumId { get; set; }
    }

    public class CollectionCollectedEventArgs : AlbumCollectedEventArgs
    {
        public string CollectionId { get; set; }
    }
}
