/*
 * Tracks the device's network type by polling a native plugin, and tells subscribers when it
 * changes. The state is read once in the constructor. After that, OnUpdate, which must be called
 * every frame, polls again each NetWorkStateUpdateTime seconds and raises onChange with the new
 * and old state only when they differ.
 */
using UnityEngine;


public class NetWorkMonitor : SingletonBase<NetWorkMonitor>
{
    public enum NetState
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public delegate void NetworkChange(NetWorkMonitor.NetState curState, NetWorkMonitor.NetState oldState);
    protected event NetworkChange onChange;

    protected NetWorkMonitor.NetState mCurrentNetwork;
    public NetState currentNetState { get { return mCurrentNetwork; } }

    public NetWorkMonitor()
    {
        mCurrentNetwork = GetCurrentNetState();
    }

    protected NetState GetCurrentNetState()
    {
        // Plugin codes: 0 means none, 1 means local area network and 2 means carrier data; any
        // other value is treated as not reachable.
        switch (PluginTool.instance.GetNetState())
        {
            case 0:
                return NetState.NotReachable;
            case 1:
                return NetState.ReachableViaLocalAreaNetwork;
            case 2:
                return NetState.ReachableViaCarrierDataNetwork;
        }
        return NetState.NotReachable;
    }

    public void RegisterNetworkChangeDelegate(NetworkChange fun)
    {
        if (fun == null)
        {
            return;
        }

        try
        {
            this.onChange += fun;
        }
        catch (System.Exception err)
        {
            Debug.LogWarning(err.ToString());
        }
    }

    public void UnRegisterNetworkChangeDelegate(NetworkChange fun)
    {
        if (fun == null)
        {
            return;
        }

        try
        {
            this.onChange -= fun;
        }
        catch (System.Exception err)
        {
            Debug.LogWarning(err.ToString());
        }
    }

    public float NetWorkStateUpdateTime = 3.0f;
    /// <summary>
    /// Starts at 0, so the first OnUpdate call polls immediately.
    /// </summary>
    private float m_fUpdateTime = 0.0f;
    public void OnUpdate()
    {
        m_fUpdateTime -= Time.deltaTime;
        if (m_fUpdateTime > 0.0f)
        {
            return;
        }

        m_fUpdateTime = NetWorkStateUpdateTime;

        NetState state = GetCurrentNetState();

        if (mCurrentNetwork != state)
        {
            NetState oldState = mCurrentNetwork;
            // The stored state is updated before the handlers run, so a handler reading
            // currentNetState sees the new value. An exception in one handler is logged and skips
            // the handlers after it.
            mCurrentNetwork = state;
            try
            {
                if (this.onChange != null)
                {
                    this.onChange(state, oldState);
                }
            }
            catch (System.Exception err)
            {
                Debug.LogWarning(err.ToString());
            }
        }
    }
}
