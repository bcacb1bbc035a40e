/*
 * Response data with a tutorial video URL and two Asset arrays, Assets and Parts.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class AssetListResponse : ResponseData
    {
        public string TutorialVideoUrl;

        public Asset[] Assets;
        public Asset[] Parts;
    }
}
