using UnityEngine;

// Callback types of the client's events and asynchronous operations.
public delegate void EventListener(object sender, object data);

public delegate void EventListener<TSender, TData>(TSender sender, TData data);

/// <summary>
/// Ping time in milliseconds, or positive infinity when the host is unreachable.
/// </summary>
public delegate void PingListener(float pingTime);

public delegate void AsyncOperationListener(AsyncOperation operation);

public delegate void NetListener(NetListenerData data);
