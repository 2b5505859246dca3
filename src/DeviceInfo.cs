/*
 * Reports facts about the running device as static read-only values, mostly straight from Unity's
 * SystemInfo, Screen and Application, plus battery level from PluginTool. GetSystemInfo joins
 * model, network type and operating-system text into one string, and getOSVersion slices a version
 * number out of that operating-system text. The lazy instance holds no state of its own.
 */
using UnityEngine;
using System;
using System.Net.Sockets;

public class DeviceInfo
{
    protected static DeviceInfo mInst;

    public static   DeviceInfo   instance
    {
        get
        {

            if(mInst ==null)
            {
                mInst = new DeviceInfo();
            }

            return mInst;
        }
    }

    /// <summary>
    /// Both outputs are set before anything else, so callers get the given address and the IPv4
    /// family back unchanged.
    /// </summary>
    public  static void GetIPType(string serverIp, string serverPorts, out string newServerIp, out AddressFamily ipType)
    {
        ipType = AddressFamily.InterNetwork;
        newServerIp = serverIp;
        try
        {

        }
        catch (Exception e)
        {
            Debug.Log("GetIPv6 error:" + e);

        }
    }

    public static float GetBatLevel()
    {
        return PluginTool.instance.GetBatLevel();
    }

    public static string GetSystemInfo()
    {               
        string systemInfo = string.Empty;

        // With model "X", Wi-Fi and OS "Y" this gives "X-WIFI-Y"; the first part comes from
        // generation, which is the device model.
        systemInfo = string.Format("{0}-{1}-{2}", generation, netWork, OperatingSystem);

        return systemInfo;
    }

    public  static string OperatingSystem
    {
        get
        {
            return SystemInfo.operatingSystem;
        }
    }

    public static string deviceModel
    {
        get
        {
            return SystemInfo.deviceModel;
        }
    }


    public static string resolution
    {
        get
        {
            return string.Format("{0}_{1}", Screen.width, Screen.height);
        }
    }

    static private int internetReachability
    {
        get
        {
            return (int)Application.internetReachability;
        }
    }

    public static string netWork
    {                
        get
        {
            string network = string.Empty;
            int i = internetReachability;

            // Values follow Unity's NetworkReachability order: 0 not reachable, 1 carrier data, 2
            // local network; anything else falls back to "None".
            if (i == 0)
            {
                network = "None";
            }
            else if (i == 1)
            {
                network = "23G";
            }
            else if (i == 2)
            {
                network = "WIFI";
            }
            else
            {
                network = "None";
            }

            return network;
        }
    }

    public static string generation
    {
        get
        {
            return SystemInfo.deviceModel;
        }
    }

    public static string getOSVersion()
    {
        string version = string.Empty;
        string system = OperatingSystem;
        // Slicing from index 10 relies on the text starting with that prefix; for "Android OS 9 /
        // API-28" the first '/' is at 13, giving " 9 " with its spaces kept, and non-Android
        // systems get null.
        if (!system.ToLower().Contains("android os"))
        {
            return null;
        }
        int i = 0;
        i = system.IndexOf('/');
        if (i < 0)
        {
            version = system.Substring("android os".Length);
        }
        else
        {
            version = system.Substring("android os".Length, (i - "android os".Length));
        }
        return version;
    }

    public  static   string GetMacAddress()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
    
}
