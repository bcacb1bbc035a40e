/*
 * Base for screens, with EnableScreen and DisableScreen hooks that do nothing unless a subclass
 * overrides them.
 */
using UnityEngine;

public class ScreenBaseController : MonoBehaviour
{
    public virtual void EnableScreen()  {}
    public virtual void DisableScreen() {}
}
