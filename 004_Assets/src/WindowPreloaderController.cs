/*
 * Preloader window with nothing to release, so Dispose is empty.
 */
using UnityEngine;

public class WindowPreloaderController : BaseWindowController
{
	public override void Dispose()
	{
	}
}
