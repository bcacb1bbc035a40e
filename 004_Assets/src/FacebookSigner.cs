using System;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;

/// <summary>
/// Facebook sign-in. No Facebook SDK is part of the build, so sign-in always answers not signed
/// in (null auth data) and drops any stored Facebook auth, which sends the next token request
/// down the guest path.
/// </summary>
public class FacebookSigner : SocialSdkSigner
{
    private LocalStaticDataManager _localManager;

    public FacebookSigner(LocalStaticDataManager localManager)
    {
        _localManager = localManager;
    }

    public override Coroutine SignIn(Action<SocialAuthData> completeHandler)
    {
        _localManager.SetSocialDataAuth(SocialType.Facebook, null);
        completeHandler(null);
        return null;
    }
}
