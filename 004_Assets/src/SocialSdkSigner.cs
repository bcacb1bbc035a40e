/*
 * Base signer whose members do nothing; SignIn returns null and never calls the handler.
 */
using UnityEngine;

public class SocialSdkSigner
{
    public virtual Coroutine SignIn(System.Action<SocialAuthData> completeHandler)
    {
        return null;
    }

    public virtual void SignOut()
    {
    }

    public virtual void Dispose()
    {
    }
}
