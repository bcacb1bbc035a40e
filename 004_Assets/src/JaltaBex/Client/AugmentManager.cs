/*
 * Client-side holder for the augmented-reality feature. It keeps the free-try time, an AR
 * character id and a reward pack. It forwards the get, try and claim requests to NetManager with
 * the caller's success and error callbacks. The static AR settings are read once in the
 * constructor.
 */
using System;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;
using AgumentReality = JaltaBex.Shared.StaticData.AgumentReality;

namespace JaltaBex.Client
{
    public class AugmentManager
    {
        /// <summary>
        /// Nullable; GameManager fills it from the profile right after constructing this object.
        /// </summary>
        public DateTime ? AugumentFreeTryTime = null;

        public string ArCharacterId;
        public ObjectPack Reward { get => _reward; set => _reward = value; }

        private ObjectPack _reward;
        private readonly NetManager _netManager;
        private bool _isCatching = false;
        private readonly AgumentReality _agumentRealityStatic;

        public AugmentManager(IStaticStorage staticStorage, NetManager netManager)
        {
            _agumentRealityStatic = staticStorage.StaticData.AgumentReality;
            _netManager = netManager;
       }
        public void GetAugmentReality(Action<NetManager.GetAugmentRealityNetResponse> successHandler, Action<NetManager.GetAugmentRealityNetResponse> errorHandler)
        {
            // No local state changes here; results reach only the passed handlers.
            _netManager.GetAugmentReality(successHandler, errorHandler);
        }
        public void TryAugmentReality(Action<NetManager.TryAugmentRealityNetResponse> successHandler, Action<NetManager.TryAugmentRealityNetResponse> errorHandler)
        {
            _netManager.TryAugmentReality(successHandler, errorHandler);
        }
        public void ClaimAugmentReality(Action<NetManager.ClaimAugmentRealityNetResponse> successHandler, Action<NetManager.ClaimAugmentRealityNetResponse> errorHandler)
        {
            _netManager.ClaimAugmentReality(successHandler, errorHandler);
        }
        /// <summary>
        /// Only sets a private flag; no network request is made here.
        /// </summary>
        public void CatchHero()
        {
            _isCatching = true;
        }

        private void catchHeroErrorHandler(NetListenerData data)
        {
        }

        private void catchHeroSuccessHandler(NetListenerData data)
        {
        }
    }
}
